using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.Styles
{
    /// <summary>
    /// Represents probe windows control.
    /// </summary>
    public class ProbeWindow:Window
    {
        /// <summary>
        /// Adds nothing to Window; its own type lets a style target it.
        /// </summary>
        public ProbeWindow()
        { 
        }
    }
}
