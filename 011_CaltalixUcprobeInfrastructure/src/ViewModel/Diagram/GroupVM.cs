namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using Syncfusion.UI.Xaml.Diagram;

    /// <summary>
    /// A group of nodes of a screen diagram.
    /// </summary>
    public class GroupVM : GroupViewModel
    {
    }
}
