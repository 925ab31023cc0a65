/*
 * Code-behind for a two-button dialog window whose click handlers store true or false in
 * DialogResult and then close the window, so the dialog ends with a yes or no result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    /// <summary>
    /// Interaction logic for ScriptSchanged.xaml
    /// </summary>
    public partial class ScriptSchanged
    {
        public ScriptSchanged()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accept path: the result is true.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Decline path: the result is false.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
