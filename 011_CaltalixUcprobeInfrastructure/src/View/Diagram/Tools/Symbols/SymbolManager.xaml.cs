/*
 * Window that lists the probe symbols attached to a diagram node and removes them. Symbols and
 * removals go through the node, and the window binds to itself. A single symbol is removed through
 * DeleteSymbolCommand; the remove button drops every symbol whose checkbox is ticked, and the
 * select-all checkbox ticks or clears every symbol. Both removals ask for confirmation in a
 * ConfirmWindow and act in its Closed handler, then reselect the first remaining symbol and
 * refresh the command.
 */
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Symbols
{


    /// <summary>
    /// Interaction logic for SymbolManager.xaml
    /// </summary>
    public partial class SymbolManager : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region CONSTRUCTOR

        /// <summary>
        /// DataContext is set before InitializeComponent, so bindings created while the XAML loads
        /// already resolve against this window.
        /// </summary>
        public SymbolManager(CustomDiagramNode node)
        {
            Node = node;
            DataContext = this;

            InitializeComponent();
            InitCommands();

            ControlType controlType = node.InnerControl.ControlType;
            switch (controlType)
            {
                    // Histogram and sparkline controls hide the update-when-visible option; every
                    // other control type shows it.
                    case ControlType.Histogram:
                    case ControlType.Sparkline:
                    chkUpdateWhenVisible.Visibility = Visibility.Collapsed;
                    break;

                default:
                    chkUpdateWhenVisible.Visibility = Visibility.Visible;
                    break;
            }

            // Both buttons are enabled from the symbol count when the window opens; this is not
            // recomputed after removals.
            btnRemoveAllSymbols.IsEnabled = Node.GetSymbols().Any();
            chkSelectAll.IsEnabled = Node.GetSymbols().Any();
            // All tick marks are cleared on opening, so a later removal only takes symbols ticked
            // in this window.
            SetCheckStatusOnSymbols(false);
            OnPropertyChanged("UpdateWhenVisible");
        }

        #endregion

        #region PROPERTIES

        private ProbeSymbol selectedSymbol;
        private CustomDiagramNode Node { get; set; }
        private bool ThrowOnInvalidPropertyName { get; set; }

        public bool UpdateWhenVisible
        {
            get
            {
                // With no node the option reads as true.
                return Node == null || Node.UpdateWhenVisible;
            }

            set
            {
                Node.SetUpdateWhenVisibleProperty(value);
            }
        }

        public BitmapSource DeleteSymbolImage
        {
            get
            {
                return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SymbolManager_RemoveSymbol);
            }
        }

        public string DeleteSymbolText
        {
            get
            {
                return Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SymbolManager_tltDeleteSymbol;
            }
        }

        public DelegateCommand<object> DeleteSymbolCommand { get; private set; }

        public ObservableCollection<ProbeSymbol> Symbols
        {
            get
            {
                return Node.GetSymbols();
            }
        }

        public ProbeSymbol SelectedSymbol
        {
            get
            {
                // With nothing selected the first symbol is chosen on read, so a non-empty list
                // always yields a selection.
                if (selectedSymbol == null && Symbols.Count > 0)
                {
                    selectedSymbol = Symbols[0];
                }
                return selectedSymbol;
            }

            set
            {
                // Notifies only on an actual change, so setting the same symbol again raises
                // nothing.
                if (selectedSymbol != value)
                {
                    selectedSymbol = value;
                    OnPropertyChanged("SelectedSymbol");
                }
            }
        }

        #endregion

        #region EVENTS

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region METHODS

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        private void InitCommands()
        {
            // Binds the delete command to its handler and to a can-execute check that needs a
            // selected symbol.
            DeleteSymbolCommand = new DelegateCommand<object>(ExecuteDeleteSymbolCommand, CanExecuteDeleteSymbolCommand);
        }

        /// <summary>
        /// ShowDialog blocks until the confirm window closes; the removal runs in its Closed
        /// handler.
        /// </summary>
        private void BtnRemoveAllSymbols_Click(object sender, RoutedEventArgs e)
        {
            ConfirmWindow confirmWindow = new ConfirmWindow();
            confirmWindow.Message = "Are you sure you want to remove the selected symbols?";
            confirmWindow.Closed += new System.EventHandler(ConfirmDeleteAllSymbolsWindow);
            confirmWindow.Owner = this;
            confirmWindow.ShowDialog();
        }

        private void ConfirmDeleteAllSymbolsWindow(object sender, System.EventArgs eventArgs)
        {
            ConfirmWindow window = sender as ConfirmWindow;
            if (window != null)
            {
                ConfirmWindow.WindowResult result = window.Result;
                // Only an explicit No cancels; any other result goes ahead with the removal.
                if (result == Common.ConfirmWindow.WindowResult.No)
                {
                    return;
                }

                // Collects ticked symbols into a separate list before removing, so the node's
                // collection is not changed while it is being enumerated.
                List<ProbeSymbol> symbols = new List<ProbeSymbol>();
                foreach (var item in Node.GetSymbols())
                {
                    if (item.IsChecked)
                    {
                        symbols.Add(item);
                    }
                }

                Node.RemoveSymbols(symbols);

                // After removal the first remaining symbol is selected, or none when the list is
                // empty.
                if(Symbols.Count > 0)
                {
                    SelectedSymbol = Symbols[0];
                }
                else
                {
                    SelectedSymbol = null;
                }

                OnPropertyChanged("Symbols");
                // Makes bound controls recheck CanExecuteDeleteSymbolCommand, which turns false
                // once no symbol is left.
                DeleteSymbolCommand.RaiseCanExecuteChanged();
            }
        }

        private void ExecuteDeleteSymbolCommand(object arg)
        {
            ConfirmWindow confirmWindow = new ConfirmWindow();
            confirmWindow.Message = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SymbolManager_tltConfirmContent;
            confirmWindow.Closed += new System.EventHandler(OnConfirmDialogClosed);
            confirmWindow.Owner = this;
            confirmWindow.ShowDialog();
        }

        private void OnConfirmDialogClosed(object sender, System.EventArgs e)
        {
            ConfirmWindow window = sender as ConfirmWindow;
            if (window != null)
            {
                ConfirmWindow.WindowResult result = window.Result;
                if (result == Common.ConfirmWindow.WindowResult.No)
                {
                    return;
                }

                // Removes only the current selection, which the getter fills with the first symbol
                // when none was chosen.
                List<ProbeSymbol> symbols = new List<ProbeSymbol>() { SelectedSymbol };
                Node.RemoveSymbols(symbols);

                if (Symbols.Count > 0)
                {
                    SelectedSymbol = Symbols[0];
                }
                else
                {
                    SelectedSymbol = null;
                }

                OnPropertyChanged("Symbols");
                DeleteSymbolCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteDeleteSymbolCommand(object arg)
        {
            // Reads through the SelectedSymbol getter, so this is true whenever the node has at
            // least one symbol.
            if( SelectedSymbol == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the tick state on every symbol of the node; the select-all checkbox calls this with
        /// true on check and false on uncheck.
        /// </summary>
        private void SetCheckStatusOnSymbols(bool status)
        {
            ObservableCollection<ProbeSymbol> symbols = Node.GetSymbols();
            foreach (var symbol in symbols)
            {
                symbol.IsChecked = status;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            SetCheckStatusOnSymbols(true);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            SetCheckStatusOnSymbols(false);
        }

        #endregion
    }
}
