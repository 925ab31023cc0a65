// Stand-in for SciChart.Charting.Visuals.Annotations.AnnotationLabel.
using System.Windows.Controls;

namespace SciChart.Charting.Visuals.Annotations
{
    /// <summary>
    /// A text label carried by a line annotation.
    /// </summary>
    public class AnnotationLabel : Control
    {
        public string Text { get; set; }
    }
}
