/*
 * Asks a yes-or-no question: the window binds to itself for its message, and each button handler
 * stores its answer in Result and then closes the window.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Common
{
    public partial class ConfirmWindow : Window
    {
        string message;

        public enum WindowResult
        {
            Yes,
            No,
            None
        }

        public ConfirmWindow()
        {
            this.InitializeComponent();
            this.DataContext = this;
            // None stays the result when the window is closed without either button, so callers
            // can tell that apart from an explicit No.
            Result = WindowResult.None;
            Message = string.Empty;
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public WindowResult Result { get; set; }

        private void BtnYes_Checked(object sender, RoutedEventArgs e)
        {
            Result = WindowResult.Yes;
            Close();
        }

        private void BtnNo_Checked(object sender, RoutedEventArgs e)
        {
            // The answer is stored before Close so it can be read once the window has closed.
            Result = WindowResult.No;
            Close();
        }
    }
}
