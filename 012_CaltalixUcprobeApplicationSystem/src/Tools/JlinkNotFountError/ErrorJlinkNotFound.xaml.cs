/*
 * Shows a window built from its XAML and closes it when the Button_Click handler runs.
 */
using System.Windows;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools.JlinkNotFountError
{
    /// <summary>
    /// Interaction logic for ErrorJlinkNotFound.xaml
    /// </summary>
    public partial class ErrorJlinkNotFound : Window
    {
        public ErrorJlinkNotFound()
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
