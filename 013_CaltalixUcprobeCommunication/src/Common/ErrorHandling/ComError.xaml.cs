/*
 * Window that shows two caller-supplied message lines in its text fields and closes itself when
 * its button is clicked.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Communication.Common.ErrorHandling
{
    public partial class ComError : Window
    {
        public ComError(string msg1, string msg2)
        {
            InitializeComponent();
            txt2.Text = msg1;
            txt3.Text = msg2;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
