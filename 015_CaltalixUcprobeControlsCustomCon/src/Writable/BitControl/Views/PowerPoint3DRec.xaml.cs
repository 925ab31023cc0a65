/*
 * Code-behind for a Grid whose content is defined in XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for PowerPoint3DRec.xaml
    /// </summary>
    public partial class PowerPoint3DRec : System.Windows.Controls.Grid
    {
        public PowerPoint3DRec()
        {
            InitializeComponent();
        }
    }
}
