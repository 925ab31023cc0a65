// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationCanvas.
namespace SciChart.Charting.Visuals.Annotations
{
    public enum AnnotationCanvas
    {
        AboveChart,
        BelowChart,
        YAxis,
        XAxis
    }
}
