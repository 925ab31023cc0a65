/*
 * Shows a message and records whether Yes was chosen: the window binds to itself, starts with an
 * empty message and Result None, and the Yes handler stores Yes before closing.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Common
{
    public partial class AlertWindow : Window
    {
        string message;

        public enum ResultValue
        {
            Yes,
            None
        }
                
        public AlertWindow()
        {
            this.InitializeComponent();
            this.DataContext = this;
            Result = ResultValue.None;
            Message = string.Empty;
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public ResultValue Result { get; set; }

        private void BtnYes_Checked(object sender, RoutedEventArgs e)
        {
            // Result is set before Close, so a caller reading it after closing sees Yes; closing
            // any other way leaves None.
            Result = ResultValue.Yes;
            Close();
        }
    }
}
