using System.Windows;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.DataScreen
{
    /// <summary>
    /// Zoom and pan buttons for a data screen; the caller sets the screen's view model as the
    /// DataContext, so the buttons run its ZoomIn, ZoomOut and PanZoomCommand.
    /// </summary>
    public partial class ZoomPanWindow : Window
    {
        public ZoomPanWindow()
        {
            InitializeComponent();
        }
    }
}
