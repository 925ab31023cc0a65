// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.Shared.Wpf): the double text box,
// the colour editor and the skin storage. Plain WPF bases, no drawing logic. The colour editor shows
// red, green and blue sliders (0-255, each with its number) above a swatch of the colour; moving a
// slider sets Color (two-way, keeping its alpha) and raises ColorChanged, and its mouse down and up
// reach the editor's own MouseDown and MouseUp handlers.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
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

    /// <summary>Edits a colour: red, green and blue sliders above a swatch of the colour.</summary>
    public class ColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((ColorEdit)d).OnColorChanged(e)));

        /// <summary>The red slider's value.</summary>
        private static readonly DependencyProperty RedProperty =
            DependencyProperty.Register("Red", typeof(double), typeof(ColorEdit), new PropertyMetadata(0.0, OnChannelChanged));

        /// <summary>The green slider's value.</summary>
        private static readonly DependencyProperty GreenProperty =
            DependencyProperty.Register("Green", typeof(double), typeof(ColorEdit), new PropertyMetadata(0.0, OnChannelChanged));

        /// <summary>The blue slider's value.</summary>
        private static readonly DependencyProperty BlueProperty =
            DependencyProperty.Register("Blue", typeof(double), typeof(ColorEdit), new PropertyMetadata(0.0, OnChannelChanged));

        /// <summary>The swatch's brush, the colour as it is.</summary>
        private static readonly DependencyProperty SwatchProperty =
            DependencyProperty.Register("Swatch", typeof(Brush), typeof(ColorEdit));

        /// <summary>Set while the sliders are being set from Color, so they do not write it back.</summary>
        private bool syncing;

        /// <summary>A mouse down or up that a slider part marked handled, let on to the editor's own handlers.</summary>
        private bool rehandle;

        /// <summary>Whether the handler that marks such an event handled again has been added.</summary>
        private bool rehandlerAdded;

        /// <summary>
        /// Sets the template as a local value: a Control without one shows nothing. A slider's thumb
        /// or track marks the mouse down and up handled, which would hide them from the MouseDown and
        /// MouseUp handlers that a user of the editor hooks on it (the RGB palette uses them to hold
        /// off the board's updates while a colour is being picked); the template's root lets them on
        /// to the editor, and the editor marks them handled again after its own handlers ran.
        /// </summary>
        public ColorEdit()
        {
            var rows = new FrameworkElementFactory(typeof(DockPanel));
            rows.AppendChild(ChannelRow("R", RedProperty));
            rows.AppendChild(ChannelRow("G", GreenProperty));
            rows.AppendChild(ChannelRow("B", BlueProperty));

            var swatch = new FrameworkElementFactory(typeof(Border));
            swatch.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(SwatchProperty));
            swatch.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            swatch.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            swatch.SetValue(MinHeightProperty, 16.0);
            rows.AppendChild(swatch);

            rows.AddHandler(Mouse.MouseDownEvent, new MouseButtonEventHandler(OnPartMouseButton), true);
            rows.AddHandler(Mouse.MouseUpEvent, new MouseButtonEventHandler(OnPartMouseButton), true);

            Template = new ControlTemplate(typeof(ColorEdit)) { VisualTree = rows };
            SyncFromColor(Color);
            Loaded += OnLoaded;
        }

        /// <summary>Raised after Color changes.</summary>
        public event PropertyChangedCallback ColorChanged;

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>A row docked on top: the channel's letter, a 0-255 slider and its number.</summary>
        private static FrameworkElementFactory ChannelRow(string letter, DependencyProperty channel)
        {
            var label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetValue(TextBlock.TextProperty, letter);
            label.SetValue(WidthProperty, 14.0);
            label.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            label.SetValue(DockPanel.DockProperty, Dock.Left);

            var number = new FrameworkElementFactory(typeof(TextBlock));
            number.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath(channel),
                RelativeSource = RelativeSource.TemplatedParent,
                StringFormat = "0"
            });
            number.SetValue(MinWidthProperty, 24.0);
            number.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            number.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            number.SetValue(DockPanel.DockProperty, Dock.Right);

            var slider = new FrameworkElementFactory(typeof(Slider));
            slider.SetValue(Slider.MinimumProperty, 0.0);
            slider.SetValue(Slider.MaximumProperty, 255.0);
            slider.SetValue(Slider.SmallChangeProperty, 1.0);
            slider.SetValue(Slider.LargeChangeProperty, 16.0);
            slider.SetValue(Slider.IsSnapToTickEnabledProperty, true);
            slider.SetValue(Slider.TickFrequencyProperty, 1.0);
            slider.SetValue(MinWidthProperty, 100.0);
            slider.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            slider.SetBinding(Slider.ValueProperty, new Binding
            {
                Path = new PropertyPath(channel),
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay
            });

            var row = new FrameworkElementFactory(typeof(DockPanel));
            row.SetValue(DockPanel.DockProperty, Dock.Top);
            row.AppendChild(label);
            row.AppendChild(number);
            row.AppendChild(slider);
            return row;
        }

        private void OnColorChanged(DependencyPropertyChangedEventArgs e)
        {
            SyncFromColor((Color)e.NewValue);
            ColorChanged?.Invoke(this, e);
        }

        /// <summary>Shows the colour on the sliders and the swatch.</summary>
        private void SyncFromColor(Color color)
        {
            syncing = true;
            try
            {
                SetValue(RedProperty, (double)color.R);
                SetValue(GreenProperty, (double)color.G);
                SetValue(BlueProperty, (double)color.B);
            }
            finally
            {
                syncing = false;
            }
            var swatch = new SolidColorBrush(color);
            swatch.Freeze();
            SetValue(SwatchProperty, swatch);
        }

        /// <summary>A slider moved by the user: the colour becomes the sliders' red, green and blue with its alpha.</summary>
        private static void OnChannelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (ColorEdit)d;
            if (edit.syncing)
                return;
            edit.Color = Color.FromArgb(edit.Color.A, Channel(edit, RedProperty), Channel(edit, GreenProperty),
                Channel(edit, BlueProperty));
        }

        private static byte Channel(ColorEdit edit, DependencyProperty channel) =>
            (byte)Math.Max(0.0, Math.Min(255.0, Math.Round((double)edit.GetValue(channel))));

        /// <summary>
        /// Adds, once loaded, the handler that marks a let-on event handled again: being added after
        /// the handlers hooked on the editor in XAML, it runs after them.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (rehandlerAdded)
                return;
            rehandlerAdded = true;
            AddHandler(Mouse.MouseDownEvent, new MouseButtonEventHandler(OnEditMouseButton), true);
            AddHandler(Mouse.MouseUpEvent, new MouseButtonEventHandler(OnEditMouseButton), true);
        }

        /// <summary>At the template's root: a mouse down or up handled by a slider part goes on unhandled to the editor.</summary>
        private void OnPartMouseButton(object sender, MouseButtonEventArgs e)
        {
            rehandle = e.Handled;
            e.Handled = false;
        }

        /// <summary>On the editor, after its own handlers: what a slider part handled stays handled above the editor.</summary>
        private void OnEditMouseButton(object sender, MouseButtonEventArgs e)
        {
            if (rehandle)
                e.Handled = true;
            rehandle = false;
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
