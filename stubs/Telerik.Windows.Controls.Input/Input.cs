// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Input): the numeric up-down and the
// slider. Plain WPF bases, no drawing logic.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadNumericUpDown : RadRangeBase
    {
        public static readonly DependencyProperty IsIntegerProperty =
            DependencyProperty.Register("IsInteger", typeof(bool), typeof(RadNumericUpDown));

        public bool IsInteger
        {
            get => (bool)GetValue(IsIntegerProperty);
            set => SetValue(IsIntegerProperty, value);
        }
    }

    public class RadSlider : Slider
    {
    }
}
