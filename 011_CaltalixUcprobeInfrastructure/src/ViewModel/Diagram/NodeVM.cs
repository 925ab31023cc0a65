namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using Syncfusion.UI.Xaml.Diagram;

    /// <summary>
    /// A node of a screen diagram.
    /// </summary>
    public class NodeVM : NodeViewModel
    {
    }
}
