/*
 * Code-behind for a Border whose content is defined in XAML; the constructor only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for HexDecContainer.xaml
    /// </summary>
    public partial class HexDecContainer : System.Windows.Controls.Border
    {
        public HexDecContainer()
        {
            InitializeComponent();
        }
    }
}
