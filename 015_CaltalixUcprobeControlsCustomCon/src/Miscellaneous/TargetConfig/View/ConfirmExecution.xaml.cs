/*
 * Code-behind for a two-button dialog window: one click handler sets DialogResult to true, and the
 * other sets it to false and then closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    /// <summary>
    /// Interaction logic for ConfirmExecution.xaml
    /// </summary>
    public partial class ConfirmExecution
    {
        public ConfirmExecution()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
