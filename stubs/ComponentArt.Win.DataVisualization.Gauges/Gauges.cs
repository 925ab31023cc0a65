// Stand-in for ComponentArt Data Visualization for WPF (ComponentArt.Win.DataVisualization.Gauges):
// scaled gauges and their colour stops. Plain WPF bases, no drawing logic.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ComponentArt.Win.DataVisualization.Gauges
{
    /// <summary>How the colour changes between two stops.</summary>
    public enum ColorStopTransition
    {
        Gradient,
        Step,
        Discrete,

        /// <summary>Another name of Gradient.</summary>
        Gradual = Gradient
    }

    /// <summary>What the stop offsets are measured against.</summary>
    public enum ColorStopMappingMode
    {
        Center,
        Gauge,
        PercentOfRange
    }

    /// <summary>A colour from an offset on.</summary>
    public class ColorStop
    {
        public Color? Color { get; set; }

        public double Offset { get; set; }
    }

    public class ColorStopCollection : ObservableCollection<ColorStop>
    {
        public ColorStopTransition Transition { get; set; }

        public ColorStopMappingMode MappingMode { get; set; }
    }

    /// <summary>Base of the gauges that show a value on a scale from Minimum to Maximum.</summary>
    public class ScaledGauge : Control
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(ScaledGauge), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(ScaledGauge), new PropertyMetadata(100.0));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(ScaledGauge), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ColorStopsProperty =
            DependencyProperty.Register("ColorStops", typeof(ColorStopCollection), typeof(ScaledGauge));

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(string), typeof(ScaledGauge));

        public static readonly DependencyProperty ThemeVariantProperty =
            DependencyProperty.Register("ThemeVariant", typeof(ThemeVariant), typeof(ScaledGauge));

        public static readonly DependencyProperty EnableAnimationProperty =
            DependencyProperty.Register("EnableAnimation", typeof(bool), typeof(ScaledGauge), new PropertyMetadata(true));

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public ColorStopCollection ColorStops
        {
            get => (ColorStopCollection)GetValue(ColorStopsProperty);
            set => SetValue(ColorStopsProperty, value);
        }

        public string Theme
        {
            get => (string)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        public ThemeVariant ThemeVariant
        {
            get => (ThemeVariant)GetValue(ThemeVariantProperty);
            set => SetValue(ThemeVariantProperty, value);
        }

        public bool EnableAnimation
        {
            get => (bool)GetValue(EnableAnimationProperty);
            set => SetValue(EnableAnimationProperty, value);
        }
    }

    public class RadialGauge : ScaledGauge
    {
    }

    /// <summary>A gauge that shows the value as a bar along a straight scale.</summary>
    public class LinearGauge : ScaledGauge
    {
    }

    /// <summary>Shows the value (or Text) as digits, formatted by FormatString, each digit styled from DigitStyle.</summary>
    public class NumericGauge : ScaledGauge
    {
        public static readonly DependencyProperty DigitStyleProperty =
            DependencyProperty.Register("DigitStyle", typeof(ResourceDictionary), typeof(NumericGauge));

        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register("FormatString", typeof(string), typeof(NumericGauge));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(NumericGauge));

        /// <summary>The style of each digit, keyed by the digit.</summary>
        public ResourceDictionary DigitStyle
        {
            get => (ResourceDictionary)GetValue(DigitStyleProperty);
            set => SetValue(DigitStyleProperty, value);
        }

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        /// <summary>The text shown as digits, in place of the formatted Value.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    /// <summary>A half ring filled up to the value, with value and percentage labels.</summary>
    public class HalfDonut : ScaledGauge
    {
        public double PercentageLabelFontSize { get; set; }

        public Brush PercentageLabelFontBrush { get; set; }

        public double ValueLabelFontSize { get; set; }

        public Brush ValueLabelFontBrush { get; set; }

        public Visibility ValueLabelVisibility { get; set; }
    }
}
