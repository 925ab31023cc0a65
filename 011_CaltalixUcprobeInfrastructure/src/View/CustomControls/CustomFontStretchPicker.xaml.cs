/*
 * Code-behind for a font-stretch picker; the constructor only loads the control's XAML.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomFontStretchPicker.xaml
    /// </summary>
    public partial class CustomFontStretchPicker 
    {
        public CustomFontStretchPicker()
        {
            InitializeComponent();
        }
    }
}
