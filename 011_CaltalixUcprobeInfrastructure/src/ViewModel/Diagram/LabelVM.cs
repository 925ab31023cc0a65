namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using Syncfusion.UI.Xaml.Diagram;

    /// <summary>
    /// A label (annotation) of a diagram node or connector.
    /// </summary>
    public class LabelVM : AnnotationEditorViewModel
    {
    }
}
