/*
 * Model for the terminal window control, whose only behavior of its own is reporting
 * "TerminalWindow" as its object prefix.
 */
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model
{
    public class TerminalWindowModel : CustomControl
    {
        public override string GetObjectPrefix()
        {
            return "TerminalWindow";
        }
    }
}
