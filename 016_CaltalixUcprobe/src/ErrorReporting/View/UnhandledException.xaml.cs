/*
 * A WPF dialog that shows an unhandled exception through its view model and returns the user's
 * choice as DialogResult, true from the ignore button and false from the abort button. Its other
 * handlers have the view model copy the exception summary to the clipboard or open a help PDF.
 */
using System.Windows;
using System.Windows.Input;
using Caltalix.Ucprobe.ErrorReporting.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.ErrorReporting.View
{
    /// <summary>
    /// Interaction logic for UnhandledException.xaml
    /// </summary>
    public partial class UnhandledException : Window
    {
        public UnhandledExceptionViewModel ViewModel
        {
            get
            {
                try
                {
                    if (DataContext == null) return null;

                    // If DataContext holds some other type the cast throws, and the catch turns
                    // that into null, so the getter never throws.
                    return (UnhandledExceptionViewModel)DataContext;
                }
                catch
                {
                    return null;
                }
            }
            set { DataContext = value; }
        }

        public UnhandledException()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The application keeps running only when the dialog answers true.
        /// </summary>
        private void BtnIgnore_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnAbort_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and ends that call
            // with this value.
            DialogResult = false;
        }

        private void BtnCopySummaryToClipboard_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CopyExceptionToClipboard();
        }

        private void TextBlockMouseUp(object sender, MouseButtonEventArgs e)
        {
            Definitions.OpenPdf(Definitions.HelpPdfs.ClientGeneralErrors, 40);
        }
    }
}
