/*
 * Shows a window built from its XAML and closes it when Button_Click runs.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Communication.Common.ErrorHandling
{
    public partial class Cypress_KitProgErr_Msg : Window
    {
        public Cypress_KitProgErr_Msg()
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
