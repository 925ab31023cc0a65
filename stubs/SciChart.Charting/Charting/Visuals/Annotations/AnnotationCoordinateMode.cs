// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationCoordinateMode.
namespace SciChart.Charting.Visuals.Annotations
{
    public enum AnnotationCoordinateMode
    {
        Absolute,
        Relative,
        RelativeX,
        RelativeY
    }
}
