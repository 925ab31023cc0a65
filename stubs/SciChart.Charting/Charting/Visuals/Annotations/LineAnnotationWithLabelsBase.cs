// Stand-in for SciChart.Charting.Visuals.Annotations.LineAnnotationWithLabelsBase.
using System.Collections.ObjectModel;

namespace SciChart.Charting.Visuals.Annotations
{
    public abstract class LineAnnotationWithLabelsBase : LineAnnotationBase
    {
        protected LineAnnotationWithLabelsBase()
        {
            AnnotationLabels = new ObservableCollection<AnnotationLabel>();
        }

        public ObservableCollection<AnnotationLabel> AnnotationLabels { get; private set; }

        public bool ShowLabel { get; set; }
    }
}
