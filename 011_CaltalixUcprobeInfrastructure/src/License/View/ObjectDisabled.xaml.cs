/*
 * Popup shown for a feature the current edition lacks. Its message names the edition returned by
 * GetVersion for the Version license object, and its hyperlink opens the target URI through the
 * shell and marks the navigation handled.
 */
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;

namespace Caltalix.Ucprobe.Infrastructure.License.View
{
    /// <summary>
    /// Interaction logic for ObjectDisabled.xaml
    /// </summary>
    public partial class ObjectDisabled : Popup
    {
        public ObjectDisabled()
        {
            InitializeComponent();

            txtMessage.Text = "This feature is not available in the " + Model.Definitions.GetVersion(LicenseDefinitions.LicenseObjects.Version) + " Edition of µC/Probe.";
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
