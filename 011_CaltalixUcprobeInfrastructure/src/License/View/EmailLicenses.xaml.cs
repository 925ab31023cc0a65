using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.License.View
{
    /// <summary>
    /// Interaction logic for EmailLicenses.xaml
    /// </summary>
    public partial class EmailLicenses : Window
    {
        // -------- CLASS CONSTRUCTOR GROUP ---------------------------------

        /// <summary>
        /// Initializes a new instance of the EmailLicenses class.
        /// </summary>
        public EmailLicenses()
        {
            InitializeComponent();

            // Focus is set in Loaded rather than right after InitializeComponent, because the text
            // box cannot take keyboard focus before the window is shown.
            Loaded += (a, b) =>
            {
                txtEmail.Focus();
            };
        }

        // -------- EVENT HANDLER METHODE -----------------------------------

        private void btnSubtmi_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
