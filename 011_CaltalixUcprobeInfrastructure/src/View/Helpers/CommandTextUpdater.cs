/*
 * Keeps a button's content equal to an attached text: setting CommandText in XAML or code runs
 * OnCommandTextChanged, which copies the new text into the element's Content.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Helpers
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Attached text for command buttons: whenever it changes, it becomes the button's content.
    /// </summary>
    public static class CommandTextUpdater
    {
        public static readonly DependencyProperty CommandTextProperty =
            DependencyProperty.RegisterAttached("CommandText", typeof(string), typeof(CommandTextUpdater),
                new PropertyMetadata(null, OnCommandTextChanged));

        public static string GetCommandText(DependencyObject element)
        {
            return (string)element.GetValue(CommandTextProperty);
        }

        public static void SetCommandText(DependencyObject element, string value)
        {
            element.SetValue(CommandTextProperty, value);
        }

        /// <summary>
        /// Runs only when the value changes, so with null as the default, setting null first does
        /// nothing. Elements that aren't ContentControls are ignored, and clearing the text sets
        /// Content to null.
        /// </summary>
        private static void OnCommandTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ContentControl;
            if (control != null)
            {
                control.Content = e.NewValue;
            }
        }
    }
}
