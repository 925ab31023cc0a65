/*
 * Code-behind for an error trigger panel whose two mouse-button link handlers open help PDFs
 * through Definitions.OpenPdf, each passing its own fixed numeric argument.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.View
{
    /// <summary>
    /// Interaction logic for ErrorTriggerControl.xaml
    /// </summary>
    public partial class ErrorTriggerControl
    {
        public ErrorTriggerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised from the XAML when the target manual link is clicked.
        /// </summary>
        private void OnLinkClickTargetManual(object sender, MouseButtonEventArgs e)
        {
            Definitions.OpenPdf(Definitions.HelpPdfs.TargetManual, 70);
        }

        private void OnLinkClickUsersManual(object sender, MouseButtonEventArgs e)
        {
            Definitions.OpenPdf(Definitions.HelpPdfs.Users, 77);
        }
    }
}
