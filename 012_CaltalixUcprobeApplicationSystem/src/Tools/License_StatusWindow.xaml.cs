/*
 * Modal-style window that shows a license status message and closes on its button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools
{
    /// <summary>
    /// Interaction logic for License_StatusWindow.xaml
    /// </summary>
    public partial class License_StatusWindow : Window
    {
        public License_StatusWindow(string message)
        {
            InitializeComponent();

            // A null or empty message leaves the text defined in the XAML.
            if (!String.IsNullOrEmpty(message))
            {
                this.txt_MainMessage.Text = message;
            }            
        }       

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
