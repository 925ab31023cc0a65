namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;

    /// <summary>
    /// The members of Definitions that deal with diagrams.
    /// </summary>
    public static partial class Definitions
    {
        /// <summary>
        /// Makes the diagram the active one (the menus and toolbars act on it).
        /// </summary>
        public delegate void SetActiveDiagramDelegate(DiagramVM viewModel);

        /// <summary>
        /// Formats a value read for the node's control, as the value formatting above does.
        /// </summary>
        public static object GetFormattedValue(this string dataType, int size, byte[] value, CustomDiagramNode node)
        {
            return GetFormattedValue(dataType, size, value);
        }
    }
}
