/*
 * Code-behind for a horizontal-alignment picker; its constructor does nothing beyond loading the
 * XAML markup.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomHorizontalAlignmentPicker.xaml
    /// </summary>
    public partial class CustomHorizontalAlignmentPicker
    {
        public CustomHorizontalAlignmentPicker()
        {
            InitializeComponent();
        }
    }
}
