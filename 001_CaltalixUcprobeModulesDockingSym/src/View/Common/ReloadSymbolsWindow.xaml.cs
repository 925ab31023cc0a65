/*
 * Dialog that asks whether to reload a symbol file and records the answer in Result.
 * SymbolFullPath holds the path, and the window is its own DataContext, so XAML bindings can read
 * that path from it. Each of the four button handlers stores its own choice and closes the window.
 * Result stays None when the window is closed without one of those buttons.
 */
using System.Windows;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common
{
    /// <summary>
    /// Interaction logic for ReloadSymbolsWindow.xaml
    /// </summary>
    public partial class ReloadSymbolsWindow : Window
    {
        string symbolFullPath;

        internal enum WindowResult
        {
            Yes,
            YestoAll,
            No,
            NotoAll,
            None
        }

        public ReloadSymbolsWindow()
        {
            this.InitializeComponent();
            // Binding the window to itself lets XAML bindings find SymbolFullPath without a
            // separate view model.
            this.DataContext = this;
            Result = WindowResult.None;
            // Defaults to an empty string rather than null, so bindings always receive a string.
            SymbolFullPath = string.Empty;
        }

        /// <summary>
        /// A plain CLR property with no change notification, so it is a simple backing-field
        /// wrapper.
        /// </summary>
        public string SymbolFullPath
        {
            get { return symbolFullPath; }
            set { symbolFullPath = value; }
        }

        internal WindowResult Result
        { get; set; }

        private void BtnYes_Checked(object sender, RoutedEventArgs e)
        {
            this.Result = WindowResult.Yes; Close();
        }

        private void BtnYestoAll_Checked(object sender, RoutedEventArgs e)
        {
            this.Result = WindowResult.YestoAll; Close();
        }

        private void BtnNo_Checked(object sender, RoutedEventArgs e)
        {
            this.Result = WindowResult.No; Close();
        }

        private void BtnNotoAll_Checked(object sender, RoutedEventArgs e)
        {
            this.Result = WindowResult.NotoAll; Close();
        }
    }
}
