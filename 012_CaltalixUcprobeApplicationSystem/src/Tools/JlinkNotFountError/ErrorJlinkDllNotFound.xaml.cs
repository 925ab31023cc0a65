/*
 * Shows a window built from its XAML and closes it when the Button_Click handler runs.
 */
using System.Windows;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools.JlinkNotFountError
{
    /// <summary>
    /// Interaction logic for ErrorJlinkDllNotFound.xaml
    /// </summary>
    public partial class ErrorJlinkDllNotFound : Window
    {
        public ErrorJlinkDllNotFound()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing ends the window; a caller that used ShowDialog resumes here.
            this.Close();
        }
    }
}
