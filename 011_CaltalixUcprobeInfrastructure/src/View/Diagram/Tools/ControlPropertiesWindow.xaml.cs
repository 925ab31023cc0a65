/*
 * Shows a control's properties view inside a window. When the close button is used, the view is
 * notified before the window closes.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools
{
    /// <summary>
    /// Interaction logic for ControlPropertiesWindow.xaml
    /// </summary>
    public partial class ControlPropertiesWindow : Window
    {
        public ControlPropertiesWindow(System.Windows.Controls.UserControl propertiesView)
        {
            InitializeComponent();

            ctn_Control.Content = propertiesView;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            ICloseableControl closeablePropertiesControl;
            // Only views that implement ICloseableControl are notified. Any other content is
            // simply closed with the window.
            if ((closeablePropertiesControl = ctn_Control.Content as ICloseableControl) != null)
            {
                closeablePropertiesControl.OnClose();
            }
            this.Close();
        }
    }
}
