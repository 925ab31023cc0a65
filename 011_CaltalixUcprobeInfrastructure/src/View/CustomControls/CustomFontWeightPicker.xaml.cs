/*
 * Code-behind for a font-weight picker; its constructor does nothing beyond loading the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomFontWeightPicker.xaml
    /// </summary>
    public partial class CustomFontWeightPicker
    {
        public CustomFontWeightPicker()
        {
            InitializeComponent();
        }
    }
}
