// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationCollection.
using System.Collections.ObjectModel;

namespace SciChart.Charting.Visuals.Annotations
{
    public class AnnotationCollection : ObservableCollection<IAnnotation>
    {
    }
}
