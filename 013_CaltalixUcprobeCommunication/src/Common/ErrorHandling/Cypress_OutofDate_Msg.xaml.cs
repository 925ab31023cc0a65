/*
 * Warning window whose message text is set after construction through SetWarningMessage; its
 * button handler simply closes the window.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Communication.Common.ErrorHandling
{
    public partial class Cypress_OutofDate_Msg : Window
    {
        public Cypress_OutofDate_Msg()
        {
            InitializeComponent();
          
        }
        public void SetWarningMessage(string message)
        {
            txtWarning.Text = message;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
