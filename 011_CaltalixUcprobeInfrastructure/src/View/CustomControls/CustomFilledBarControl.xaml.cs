/*
 * A percentage bar user control. Four dependency properties drive named elements in its XAML
 * through static change callbacks. Value sets the label text and moves the two gradient stops.
 * PeakValue shifts the peak marker and its triangle by margin, PeakVisibility shows or hides both,
 * and FillColor recolors the first stop. Each callback casts the sender back to this control and
 * returns if the cast fails, so it only acts on instances of this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    public partial class CustomFilledBarControl : UserControl
    {
        /// <summary>
        /// Defaults to 100, but WPF does not run the change callback for a default value, so the
        /// bar shows whatever the XAML sets until Value is first assigned.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = 
            DependencyProperty.Register("Value", typeof (double), typeof (CustomFilledBarControl), 
                new FrameworkPropertyMetadata(100.0, ValuePropertyChanged));

        /// <summary>
        /// PeakValue is used as a raw left margin, not a percentage: it is not divided by 100 the
        /// way Value is.
        /// </summary>
        public static readonly DependencyProperty PeakValueProperty = 
            DependencyProperty.Register("PeakValue", typeof(double), typeof(CustomFilledBarControl), 
                new FrameworkPropertyMetadata(100.0, PeakValuePropertyChanged ));

        public static readonly DependencyProperty PeakVisibilityProperty =
            DependencyProperty.Register("PeakVisibility", typeof(Visibility), typeof(CustomFilledBarControl),
                new FrameworkPropertyMetadata(Visibility.Hidden, PeakVisibilityPropertyChanged));

        /// <summary>
        /// Only stop1 takes this color; stop2 keeps the color set in XAML.
        /// </summary>
        public static readonly DependencyProperty FillColorProperty =
            DependencyProperty.Register("FillColor", typeof(System.Windows.Media.Color), typeof(CustomFilledBarControl),
                new FrameworkPropertyMetadata(System.Windows.Media.Colors.Transparent, FillColorPropertyChanged)); 

        // Initialization
        public CustomFilledBarControl()
        {
            InitializeComponent();
        }

        public double Value
        {
            get { return (double)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public double PeakValue
        {
            get { return (double)this.GetValue(PeakValueProperty); }
            set { this.SetValue(PeakValueProperty, value); }
        }

        public System.Windows.Media.Color FillColor
        {
            get { return (System.Windows.Media.Color)this.GetValue(FillColorProperty); }
            set { this.SetValue(FillColorProperty, value); }
        }

        public Visibility PeakVisibility
        {
            get { return (Visibility)this.GetValue(PeakVisibilityProperty); }
            set { this.SetValue(PeakVisibilityProperty, value); }
        }

        private static void PeakVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CustomFilledBarControl;
            var visibility = (Visibility)e.NewValue;
            
            if (control == null)
            {
                return;
            }
            
            control.peakIndicator.Visibility = visibility;
            control.peakTriangle.Visibility = visibility;
        }

        private static void FillColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CustomFilledBarControl;
            var color = (System.Windows.Media.Color)e.NewValue;

            if (control == null)
            {
                return;
            }

            control.stop1.Color = color;
        }

        // Dependency Property Callback
        public static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CustomFilledBarControl;
            var value = (double)e.NewValue;

            if( control == null) 
                return;

            // -1.0 is treated as an error marker: the label reads "Err" and both stops keep their
            // last offsets.
            if (value == -1.0)
            {
                control.txtValue.Text = "Err";
                return;
            }

            // Example: 42.5 gives "42.50 %" and puts both stops at offset 0.425, so they always
            // sit at the same point; the number is formatted with the current culture.
            control.txtValue.Text = value.ToString("F2") + " %";
            control.stop1.Offset = value / 100.0;
            control.stop2.Offset = value / 100.0;
            
        }

        public static void PeakValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CustomFilledBarControl;
            var peakValue = (double) e.NewValue;

            if (control == null)
                return;

            // Example: PeakValue 60 places the indicator 60 units from the left edge; the triangle
            // also gets a -2 bottom margin.
            control.peakIndicator.Margin  = new Thickness(peakValue, 0, 0, 0 );
            control.peakTriangle.Margin = new Thickness(peakValue, 0, 0, -2);
        }
    }

}
