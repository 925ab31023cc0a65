// Stand-in for SciChart.Charting.Visuals.Annotations.VerticalLineAnnotation.
namespace SciChart.Charting.Visuals.Annotations
{
    public class VerticalLineAnnotation : LineAnnotationWithLabelsBase
    {
    }
}
