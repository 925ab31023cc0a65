using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Text box of the symbol browser's search bar.
    /// </summary>
    public class DelayedTextboxControl : TextBox
    {
    }
}
