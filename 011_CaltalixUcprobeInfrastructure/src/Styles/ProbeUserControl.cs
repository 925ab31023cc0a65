using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.Styles
{
    /// <summary>
    /// Represents probe user control.
    /// </summary>
    public class ProbeUserControl:UserControl
    {
        /// <summary>
        /// Adds nothing to UserControl; its own type lets a style target it.
        /// </summary>
        public ProbeUserControl()
        {                
        }
    }
}
