/*
 * Shows one character of a bit control display as an image, with opacity states for hover and
 * press and a blink animation. Setting Value runs ValuePropertyChanged, which shows a disabled
 * image for '-' or a per-character image for digits, and for hex letters when IsHexidecimal is
 * set. Activate and Deactivate start and stop the StBlink storyboard from the control's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;

using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.Resources;

using Caltalix.Ucprobe.Infrastructure.Resources.Language;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for SingleValueDisplay.xaml
    /// </summary>
    public partial class SingleValueDisplay : ProbeUserControl
    {
        public static DependencyProperty valueProperty = DependencyProperty.Register("Value", typeof(char), typeof(SingleValueDisplay), new FrameworkPropertyMetadata('0', new PropertyChangedCallback(ValuePropertyChanged)));

        public char Value
        {
            get { return (char)GetValue(valueProperty); }
            set { SetValue(valueProperty, value); }
        }

        /// <summary>
        /// This is read only when Value changes, so changing it alone does not redraw the current
        /// character.
        /// </summary>
        public static DependencyProperty isHexidecimalProperty = DependencyProperty.Register("IsHexidecimal", typeof(Boolean), typeof(SingleValueDisplay), new FrameworkPropertyMetadata(false));

        public bool IsHexidecimal
        {
            get { return (bool)GetValue(isHexidecimalProperty); }
            set { SetValue(isHexidecimalProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleValueDisplay"/> class.
        /// </summary>
        public SingleValueDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Highlight and mouse-down use the same half-opaque overlay; StateNormal hides it.
        /// </summary>
        public void StateHighlight()
        {
            rectangle.Opacity = 0.5;
        }

        public void StateNormal()
        {
            rectangle.Opacity = 0;
        }

        public void StateMouseDown()
        {
            rectangle.Opacity = 0.5;
        }



        Storyboard sbFlash = null;
        public void Activate()
        {
            // The storyboard is looked up on first use and cached for both Activate and
            // Deactivate.
            if (sbFlash == null)
            {
                sbFlash = this.FindResource("StBlink") as Storyboard;
            }
            sbFlash.Begin();
        }

        public void Deactivate()
        {
            if (sbFlash == null)
            {
                sbFlash = this.FindResource("StBlink") as Storyboard;
            }
            sbFlash.Stop();
        }


        private static void ValuePropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            SingleValueDisplay curSVD = (SingleValueDisplay)dep;

            // '-' marks a disabled bit and shows the disabled image from the language resources.
            if (((char)e.NewValue) == '-')
            {
                curSVD.imgValue.Source = ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.Controls_BitControl_Display_disable);
            }
            else
            {
                // The pattern ignores case, so with hex on, 'b' and 'B' both match and the
                // uppercase form selects Controls_BitControl_Display_B.png.
                string regexp = @"(?i)\d";
                if (curSVD.IsHexidecimal)
                {
                    regexp += "|[a-f]";
                }

                string filename = Regex.Match(e.NewValue.ToString(), regexp).Value;
                // A character outside the pattern, such as 'g', or a hex letter while
                // IsHexidecimal is false, leaves the current image unchanged.
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                string codevalue = "Controls_BitControl_Display_" + filename.ToUpper();

                curSVD.imgValue.Source = new BitmapImage(new Uri(@"pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Language/en-US/Images/PNG/Controls/Writable/BitControl/Display/" + codevalue + ".png"));
            }
        }
    }
}
