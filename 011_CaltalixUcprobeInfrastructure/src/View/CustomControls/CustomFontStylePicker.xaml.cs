/*
 * Code-behind for a font-style picker; its constructor does nothing beyond loading the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomFontStylePicker.xaml
    /// </summary>
    public partial class CustomFontStylePicker
    {
        public CustomFontStylePicker()
        {
            InitializeComponent();
        }
    }
}
