/*
 * Code-behind for the Status user control; it only loads its XAML and adds no behavior of its own.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for Status.xaml
    /// </summary>
    public partial class Status : ProbeUserControl
    {
        public Status()
        {
            InitializeComponent();
        }
    }
}
