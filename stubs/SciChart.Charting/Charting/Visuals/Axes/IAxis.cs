// Stand-in for SciChart.Charting.Visuals.Axes.IAxis.
using SciChart.Charting.Visuals.Axes.LabelProviders;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    public interface IAxis
    {
        string Id { get; set; }

        IRange VisibleRange { get; set; }

        AxisAlignment AxisAlignment { get; set; }

        bool FlipCoordinates { get; set; }

        ILabelProvider LabelProvider { get; set; }

        string AxisTitle { get; set; }

        void InvalidateElement();
    }
}
