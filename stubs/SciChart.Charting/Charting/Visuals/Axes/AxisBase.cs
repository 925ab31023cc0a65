// Stand-in for SciChart.Charting.Visuals.Axes.AxisBase.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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

        public Brush TickTextBrush { get; set; }

        public Style MajorGridLineStyle { get; set; }

        public Style MinorGridLineStyle { get; set; }

        /// <summary>
        /// Asks for the axis to be redrawn; the stand-in draws nothing.
        /// </summary>
        public void InvalidateElement()
        {
        }
    }
}
