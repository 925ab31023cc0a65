/*
 * A plain data holder for a diagram dropdown entry: header text, an icon reference, and tooltip
 * text and message, with no logic.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.CustomControls
{
    public class DiagramDropdownViewModel
    {
        public DiagramDropdownViewModel()
        {
        }

        public string Header { get; set; }

        public string SmallIcon { get; set; }

        public string ToolTipText { get; set; }

        public string ToolTipMessage { get; set; }
    }
}
