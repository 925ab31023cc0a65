// Stand-in for ComponentArt Data Visualization for WPF (ComponentArt.Win.DataVisualization.Gauges):
// scaled gauges and their colour stops. Plain WPF bases, no drawing logic: no needle, scale, bar or
// colour stops are drawn. Each gauge shows its Value as text in its own font; the numeric gauge shows
// its Text (else Value formatted by FormatString), the half donut its Value and its percentage of the
// range.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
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

    /// <summary>
    /// Base of the gauges that show a value on a scale from Minimum to Maximum; the stand-in shows the
    /// value as text, centred.
    /// </summary>
    public class ScaledGauge : Control
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(ScaledGauge),
                new PropertyMetadata(0.0, OnShownTextSourceChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(ScaledGauge),
                new PropertyMetadata(100.0, OnShownTextSourceChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(ScaledGauge),
                new PropertyMetadata(0.0, OnShownTextSourceChanged));

        /// <summary>The text the gauge shows, kept up to date from Value and the members that format it.</summary>
        private static readonly DependencyProperty ShownTextProperty =
            DependencyProperty.Register("ShownText", typeof(string), typeof(ScaledGauge));

        public static readonly DependencyProperty ColorStopsProperty =
            DependencyProperty.Register("ColorStops", typeof(ColorStopCollection), typeof(ScaledGauge));

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(string), typeof(ScaledGauge));

        public static readonly DependencyProperty ThemeVariantProperty =
            DependencyProperty.Register("ThemeVariant", typeof(ThemeVariant), typeof(ScaledGauge));

        public static readonly DependencyProperty EnableAnimationProperty =
            DependencyProperty.Register("EnableAnimation", typeof(bool), typeof(ScaledGauge), new PropertyMetadata(true));

        /// <summary>
        /// Sets the template (the shown text, centred) as a local value: a Control without one shows
        /// nothing. The text takes the gauge's font and Foreground by inheritance.
        /// </summary>
        public ScaledGauge()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(ShownTextProperty));
            text.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            text.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(text);

            Template = new ControlTemplate(typeof(ScaledGauge)) { VisualTree = border };
            UpdateShownText();
        }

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

        /// <summary>The text this gauge shows; the base shows Value.</summary>
        internal virtual string FormatShownText() => Value.ToString(CultureInfo.CurrentCulture);

        /// <summary>Recomputes the shown text after a member that it is formatted from changed.</summary>
        internal void UpdateShownText() => SetValue(ShownTextProperty, FormatShownText());

        internal static void OnShownTextSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((ScaledGauge)d).UpdateShownText();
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
            DependencyProperty.Register("FormatString", typeof(string), typeof(NumericGauge),
                new PropertyMetadata(null, OnShownTextSourceChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(NumericGauge),
                new PropertyMetadata(null, OnShownTextSourceChanged));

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

        /// <summary>
        /// Text where set, else Value formatted by FormatString (a composite format such as "{0:F2}"
        /// or a plain one such as "F2"); a format that does not fit shows the plain value.
        /// </summary>
        internal override string FormatShownText()
        {
            if (Text != null)
                return Text;
            string format = FormatString;
            if (string.IsNullOrEmpty(format))
                return base.FormatShownText();
            try
            {
                return format.IndexOf('{') >= 0
                    ? string.Format(CultureInfo.CurrentCulture, format, Value)
                    : Value.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return base.FormatShownText();
            }
        }
    }

    /// <summary>
    /// A half ring filled up to the value, with value and percentage labels; the stand-in shows the
    /// labels as text: the value (unless ValueLabelVisibility hides it) and its percentage of the range.
    /// </summary>
    public class HalfDonut : ScaledGauge
    {
        private Visibility valueLabelVisibility;

        public double PercentageLabelFontSize { get; set; }

        public Brush PercentageLabelFontBrush { get; set; }

        public double ValueLabelFontSize { get; set; }

        public Brush ValueLabelFontBrush { get; set; }

        public Visibility ValueLabelVisibility
        {
            get => valueLabelVisibility;
            set
            {
                valueLabelVisibility = value;
                UpdateShownText();
            }
        }

        /// <summary>"value (percent %)", or only the percentage while the value label is hidden.</summary>
        internal override string FormatShownText()
        {
            double range = Maximum - Minimum;
            string percent = range > 0
                ? ((Value - Minimum) / range).ToString("P0", CultureInfo.CurrentCulture)
                : string.Empty;
            if (ValueLabelVisibility != Visibility.Visible)
                return percent;
            string value = base.FormatShownText();
            return percent.Length == 0 ? value : value + " (" + percent + ")";
        }
    }
}
