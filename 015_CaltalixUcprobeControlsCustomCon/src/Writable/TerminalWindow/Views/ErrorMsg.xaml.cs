/*
 * Code-behind for a view with two link handlers: each mouse-button event opens a help PDF through
 * Definitions.OpenPdf, passing the PDF identifier and a fixed number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for ErrorMsg.xaml
    /// </summary>
    public partial class ErrorMsg
    {
        public ErrorMsg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both handlers ignore sender and event data, so any element wired to one of them opens
        /// the same document.
        /// </summary>
        private void OnLinkClickTargetManual(object sender, MouseButtonEventArgs e)
        {
            Definitions.OpenPdf(Definitions.HelpPdfs.TARGET_SETUP, 65);
        }

        private void OnLinkClickUsersManual(object sender, MouseButtonEventArgs e)
        {
            Definitions.OpenPdf(Definitions.HelpPdfs.USERS_MANUAL, 66);
        }
    }
}
