using System.ComponentModel;
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.License.View
{
    /// <summary>
    /// Interaction logic for IncorrectTime.xaml
    /// </summary>
    public partial class IncorrectTime : Window
    {
        // -------- CLASS CONSTRUCTOR GROUP ---------------------------------

        /// <summary>
        /// Initializes a new instance of the IncorrectTime class.
        /// </summary>
        public IncorrectTime()
        {
            InitializeComponent();
        }

        // -------- EVENT HANDLER METHODE -----------------------------------

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this dialog.
            Application.Current.Shutdown();
        }

        private void BtnAbort_Click(object sender, RoutedEventArgs e)
        {
            // Abort closes only this window, unlike the handler above, which shuts down the
            // application.
            Close();
        }
    }
}
