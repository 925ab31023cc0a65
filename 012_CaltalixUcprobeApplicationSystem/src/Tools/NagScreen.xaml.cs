using System.Windows;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools
{
    /// <summary>
    /// Shown in the free edition when collection starts and stops; collection stops by itself after
    /// a minute.
    /// </summary>
    public partial class NagScreen : Window
    {
        public NagScreen()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
