/*
 * Dialog whose Result starts as None and changes to Yes only when the Yes button's Checked event
 * fires, which also closes the window. Closing it any other way leaves Result at None.
 */
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common
{

    /// <summary>
    /// Interaction logic for DWARF_Warning_Window.xaml
    /// </summary>
    public partial class DWARF_Warning_Window : Window
    {
        public DWARF_Warning_Window()
        {
            // Set before InitializeComponent so the default holds even if the window closes
            // without the handler running.
            this.Result = ResultValue.None;
            InitializeComponent();
        }

        public enum ResultValue
        {
            Yes,
            None
        }

        public ResultValue Result
        { get; set; }

        private void BtnYes_Checked(object sender, RoutedEventArgs e)
        {
            this.Result = ResultValue.Yes; Close();
        }
    }
}
