// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.Shared.Wpf): the double text box,
// the colour editor and the skin storage. Plain WPF bases, no drawing logic.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Shared
{
    /// <summary>When a value above the maximum is put back in range.</summary>
    public enum MaxValidation
    {
        OnKeyPress,
        OnLostFocus
    }

    /// <summary>When a value below the minimum is put back in range.</summary>
    public enum MinValidation
    {
        OnKeyPress,
        OnLostFocus
    }

    public class ValueChangingEventArgs : EventArgs
    {
        public ValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }

        /// <summary>Set to keep the old value.</summary>
        public bool Cancel { get; set; }
    }

    public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);

    /// <summary>A text box holding a double; the text is parsed on each change and may be refused.</summary>
    public class DoubleTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(DoubleTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(DoubleTextBox), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(DoubleTextBox), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty MinValidationProperty =
            DependencyProperty.Register("MinValidation", typeof(MinValidation), typeof(DoubleTextBox));

        public static readonly DependencyProperty MaxValidationProperty =
            DependencyProperty.Register("MaxValidation", typeof(MaxValidation), typeof(DoubleTextBox));

        public static readonly DependencyProperty ScrollIntervalProperty =
            DependencyProperty.Register("ScrollInterval", typeof(double), typeof(DoubleTextBox), new PropertyMetadata(1.0));

        public static readonly DependencyProperty IsScrollingOnCircleProperty =
            DependencyProperty.Register("IsScrollingOnCircle", typeof(bool), typeof(DoubleTextBox));

        public static readonly DependencyProperty EnableExtendedScrollingProperty =
            DependencyProperty.Register("EnableExtendedScrolling", typeof(bool), typeof(DoubleTextBox));

        public static readonly DependencyProperty EnableRangeAdornerProperty =
            DependencyProperty.Register("EnableRangeAdorner", typeof(bool), typeof(DoubleTextBox));

        public static readonly DependencyProperty UseNullOptionProperty =
            DependencyProperty.Register("UseNullOption", typeof(bool), typeof(DoubleTextBox));

        private bool updating;

        public event ValueChangingEventHandler ValueChanging;

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public MinValidation MinValidation
        {
            get => (MinValidation)GetValue(MinValidationProperty);
            set => SetValue(MinValidationProperty, value);
        }

        public MaxValidation MaxValidation
        {
            get => (MaxValidation)GetValue(MaxValidationProperty);
            set => SetValue(MaxValidationProperty, value);
        }

        /// <summary>The step of a scroll or arrow key.</summary>
        public double ScrollInterval
        {
            get => (double)GetValue(ScrollIntervalProperty);
            set => SetValue(ScrollIntervalProperty, value);
        }

        /// <summary>Scrolling past one end of the range continues from the other.</summary>
        public bool IsScrollingOnCircle
        {
            get => (bool)GetValue(IsScrollingOnCircleProperty);
            set => SetValue(IsScrollingOnCircleProperty, value);
        }

        public bool EnableExtendedScrolling
        {
            get => (bool)GetValue(EnableExtendedScrollingProperty);
            set => SetValue(EnableExtendedScrollingProperty, value);
        }

        public bool EnableRangeAdorner
        {
            get => (bool)GetValue(EnableRangeAdornerProperty);
            set => SetValue(EnableRangeAdornerProperty, value);
        }

        /// <summary>An empty text gives a null value.</summary>
        public bool UseNullOption
        {
            get => (bool)GetValue(UseNullOptionProperty);
            set => SetValue(UseNullOptionProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (updating || !double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
                return;
            var args = new ValueChangingEventArgs(Value, parsed);
            ValueChanging?.Invoke(this, args);
            if (!args.Cancel)
                Value = parsed;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DoubleTextBox)d;
            box.updating = true;
            box.Text = ((double?)e.NewValue)?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            box.updating = false;
        }
    }

    /// <summary>Edits a colour.</summary>
    public class ColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((ColorEdit)d).ColorChanged?.Invoke(d, e)));

        /// <summary>Raised after Color changes.</summary>
        public event PropertyChangedCallback ColorChanged;

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    /// <summary>Holds the visual style (skin) named for an element and its children.</summary>
    public static class SkinStorage
    {
        public static readonly DependencyProperty VisualStyleProperty =
            DependencyProperty.RegisterAttached("VisualStyle", typeof(string), typeof(SkinStorage),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetVisualStyle(DependencyObject element) => (string)element.GetValue(VisualStyleProperty);

        public static void SetVisualStyle(DependencyObject element, string value) => element.SetValue(VisualStyleProperty, value);
    }
}
