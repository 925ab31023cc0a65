using System.ComponentModel;
using System.Windows;

namespace Caltalix.Ucprobe.ApplicationSystem.Application.Persistance
{
    /// <summary>
    /// Asks whether the current workspace is saved before it is closed or replaced. The choice is
    /// read from Result in the Closed handler.
    /// </summary>
    public partial class ConfirmSaveWorkspaceWindow : Window
    {
        public enum WindowResult
        {
            None,
            Save,
            DontSave,
            Cancel
        }

        public ConfirmSaveWorkspaceWindow()
        {
            InitializeComponent();
            // Closing the window without pressing a button reports None.
            Result = WindowResult.None;
        }

        public WindowResult Result { get; private set; }

        /// <summary>
        /// The closing event of the main window, when the prompt comes from closing it; null otherwise.
        /// </summary>
        public CancelEventArgs CancelEvent { get; set; }

        public void SetMessage(string message)
        {
            txtMessage.Text = message;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            Result = WindowResult.Save; Close();
        }

        private void BtnDontSave_Click(object sender, RoutedEventArgs e)
        {
            Result = WindowResult.DontSave; Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = WindowResult.Cancel; Close();
        }
    }
}
