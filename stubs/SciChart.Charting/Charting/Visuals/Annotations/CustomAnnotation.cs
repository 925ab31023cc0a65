// Stand-in for SciChart.Charting.Visuals.Annotations.CustomAnnotation.
namespace SciChart.Charting.Visuals.Annotations
{
    /// <summary>
    /// An annotation whose Content is any element.
    /// </summary>
    public class CustomAnnotation : AnnotationBase
    {
    }
}
