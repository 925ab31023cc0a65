/*
 * Code-behind for a dialog window whose constructor only loads its XAML-defined content.
 */
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Common.Dialogs {
    /// <summary>
    /// Interaction logic for PathManagerWindow.xaml
    /// </summary>
    public partial class PathManagerWindow {
        public PathManagerWindow() {
            InitializeComponent();
        }
    }
}
