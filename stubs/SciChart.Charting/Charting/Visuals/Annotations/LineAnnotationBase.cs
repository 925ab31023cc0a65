// Stand-in for SciChart.Charting.Visuals.Annotations.LineAnnotationBase.
using System.Windows.Media;

namespace SciChart.Charting.Visuals.Annotations
{
    public abstract class LineAnnotationBase : AnnotationBase
    {
        /// <summary>
        /// Plain properties in this stub, where SciChart declares dependency properties, so a XAML
        /// binding cannot target them here.
        /// </summary>
        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }
    }
}
