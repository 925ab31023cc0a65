namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;

    /// <summary>
    /// The delegates of Definitions that hand diagrams on.
    /// </summary>
    public static partial class Definitions
    {
        /// <summary>
        /// Makes the diagram the active one (the menus and toolbars act on it).
        /// </summary>
        public delegate void SetActiveDiagramDelegate(DiagramVM viewModel);
    }
}
