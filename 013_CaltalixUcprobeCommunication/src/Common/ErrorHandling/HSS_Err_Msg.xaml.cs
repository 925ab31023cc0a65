/*
 * Shows a window built from its XAML and closes it when Button_Click runs.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Communication.Common.ErrorHandling
{
    public partial class HSS_Err_Msg : Window
    {
        public HSS_Err_Msg()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only action in code: the window closes itself.
            this.Close();
        }
    }
}
