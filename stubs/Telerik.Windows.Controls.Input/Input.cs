// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Input): the numeric up-down and the
// slider. The numeric up-down shows a text box holding Value with up and down buttons beside it:
// typed text is taken on Enter or when the box loses focus, the buttons and the Up and Down keys
// step by 1, the value is kept between Minimum and Maximum and whole when IsInteger is set, and
// each change raises ValueChanged. Plain WPF bases, no drawing logic.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A number box: a text box two-way on Value and up and down buttons. Values the user enters
    /// are clamped to Minimum and Maximum (rounded when IsInteger); a value set by code or a
    /// binding is shown as it is.
    /// </summary>
    public class RadNumericUpDown : RadRangeBase
    {
        public static readonly DependencyProperty IsIntegerProperty =
            DependencyProperty.Register("IsInteger", typeof(bool), typeof(RadNumericUpDown),
                new PropertyMetadata(false, OnShownValueChanged));

        /// <summary>The step of the up and down buttons and keys.</summary>
        private const double SmallChange = 1.0;

        private static readonly ControlTemplate BoxTemplate = CreateTemplate();

        private TextBox textBox;

        private ButtonBase upButton;

        private ButtonBase downButton;

        static RadNumericUpDown()
        {
            ValueProperty.OverrideMetadata(typeof(RadNumericUpDown), new FrameworkPropertyMetadata(OnShownValueChanged));
        }

        public RadNumericUpDown()
        {
            Template = BoxTemplate;
            Focusable = false;
        }

        public bool IsInteger
        {
            get => (bool)GetValue(IsIntegerProperty);
            set => SetValue(IsIntegerProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (textBox != null)
            {
                textBox.PreviewKeyDown -= OnTextBoxPreviewKeyDown;
                textBox.LostKeyboardFocus -= OnTextBoxLostKeyboardFocus;
            }
            if (upButton != null)
                upButton.Click -= OnUpClick;
            if (downButton != null)
                downButton.Click -= OnDownClick;

            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            upButton = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            downButton = GetTemplateChild("PART_DecreaseButton") as ButtonBase;

            if (textBox != null)
            {
                textBox.PreviewKeyDown += OnTextBoxPreviewKeyDown;
                textBox.LostKeyboardFocus += OnTextBoxLostKeyboardFocus;
            }
            if (upButton != null)
                upButton.Click += OnUpClick;
            if (downButton != null)
                downButton.Click += OnDownClick;
            ShowValue();
        }

        private static void OnShownValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((RadNumericUpDown)d).ShowValue();

        /// <summary>Writes Value into the text box: whole when IsInteger, else as the number it is.</summary>
        private void ShowValue()
        {
            if (textBox == null)
                return;
            double? value = Value;
            if (!value.HasValue)
                textBox.Text = string.Empty;
            else if (IsInteger)
                textBox.Text = Math.Round(value.Value).ToString("0", CultureInfo.CurrentCulture);
            else
                textBox.Text = value.Value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>Takes the typed number as Value; text that is not a number is replaced by the value.</summary>
        private void CommitText()
        {
            if (textBox == null)
                return;
            if (double.TryParse(textBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double typed))
                SetValueFromUser(typed);
            ShowValue();
        }

        private void Step(double direction)
        {
            CommitText();
            double start = Value ?? Math.Max(Minimum, Math.Min(Maximum, 0.0));
            SetValueFromUser(start + direction * SmallChange);
        }

        /// <summary>
        /// Sets Value without removing its binding (a two-way binding passes it on to the source),
        /// clamped to Minimum and Maximum and rounded when IsInteger.
        /// </summary>
        private void SetValueFromUser(double value)
        {
            if (IsInteger)
                value = Math.Round(value);
            value = Math.Max(Minimum, Math.Min(Maximum, value));
            if (Value != value)
                SetCurrentValue(ValueProperty, value);
            ShowValue();
        }

        private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                Step(1);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                Step(-1);
                e.Handled = true;
            }
        }

        private void OnTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) => CommitText();

        private void OnUpClick(object sender, RoutedEventArgs e) => Step(1);

        private void OnDownClick(object sender, RoutedEventArgs e) => Step(-1);

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory up = new FrameworkElementFactory(typeof(RepeatButton), "PART_IncreaseButton");
            up.SetValue(ContentControl.ContentProperty, "\u25B2");
            FrameworkElementFactory down = new FrameworkElementFactory(typeof(RepeatButton), "PART_DecreaseButton");
            down.SetValue(ContentControl.ContentProperty, "\u25BC");
            foreach (FrameworkElementFactory button in new[] { up, down })
            {
                button.SetValue(FontSizeProperty, 7.0);
                button.SetValue(PaddingProperty, new Thickness(2, 0, 2, 0));
                button.SetValue(FocusableProperty, false);
            }

            FrameworkElementFactory buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.RowsProperty, 2);
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.AppendChild(up);
            buttons.AppendChild(down);

            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBox), "PART_TextBox");
            text.SetValue(VerticalContentAlignmentProperty, VerticalAlignment.Center);
            text.SetValue(MinWidthProperty, 30.0);

            FrameworkElementFactory root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(buttons);
            root.AppendChild(text);

            return new ControlTemplate(typeof(RadNumericUpDown)) { VisualTree = root };
        }
    }

    public class RadSlider : Slider
    {
    }
}
