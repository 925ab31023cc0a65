// Stand-in for SciChart.Charting.Visuals.Annotations.HorizontalLineAnnotation.
namespace SciChart.Charting.Visuals.Annotations
{
    public class HorizontalLineAnnotation : LineAnnotationWithLabelsBase
    {
    }
}
