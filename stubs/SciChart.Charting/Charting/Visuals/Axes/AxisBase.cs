// Stand-in for SciChart.Charting.Visuals.Axes.AxisBase.
using System.Windows.Controls;
using SciChart.Charting.Visuals.Axes.LabelProviders;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    /// <summary>
    /// An axis of a chart surface, holding its range and look; the stand-in draws nothing.
    /// </summary>
    public abstract class AxisBase : ContentControl, IAxis
    {
        public string Id { get; set; }

        public IRange VisibleRange { get; set; }

        public AxisAlignment AxisAlignment { get; set; }

        public bool FlipCoordinates { get; set; }

        public ILabelProvider LabelProvider { get; set; }

        public string AxisTitle { get; set; }

        public double TitleFontSize { get; set; }

        public int MaxAutoTicks { get; set; }

        public int MinorsPerMajor { get; set; }

        public bool DrawMajorTicks { get; set; }

        public bool DrawMinorTicks { get; set; }

        public bool DrawMajorGridLines { get; set; }

        public bool DrawMinorGridLines { get; set; }

        public bool DrawMajorBands { get; set; }
    }
}
