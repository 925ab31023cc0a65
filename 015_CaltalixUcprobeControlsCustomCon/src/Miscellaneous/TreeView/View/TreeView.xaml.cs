/*
 * Hosts a Telerik grid of symbols, rdvSymbols, that selects a row on right click, replaces a
 * descending sort with no sort, and writes inline text and check box edits straight to the bound
 * source before committing the row. The constructor stores the license flag, runs the shared
 * license hook on Loaded and attaches the row events. The IView and IGauge members expose the data
 * context as a view model and return the control itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel ;
using Caltalix.Ucprobe.Infrastructure.License;
using Telerik.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Controls.Spreadsheet;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.View
{
    /// <summary>
    /// Interaction logic for TreeView.xaml
    /// </summary>
    public partial class TreeView : UserControl, IView, IGauge
    {
        public TreeView(bool isEnabled)
        {
            InitializeComponent();
            
            IsEnabledWithCurrentLicense = isEnabled;
            // Passes this control as both arguments to the license hook; in WPF Loaded can fire
            // again when the control is removed and re-added, so the hook may run more than once.
            this.Loaded += (s, eArgs) => { LicenseDefinitions.ControlView_Loaded(this, this); };
            // Handlers are attached per row as rows load and detached as they unload, so a row
            // object that loads a second time does not carry the right-click handler twice.
            this.rdvSymbols.RowLoaded += new System.EventHandler<Telerik.Windows.Controls.GridView.RowLoadedEventArgs>(this.rdvSymbols_RowLoaded);
            this.rdvSymbols.RowUnloaded += new System.EventHandler<Telerik.Windows.Controls.GridView.RowUnloadedEventArgs>(this.rdvSymbols_RowUnloaded);
        }

        private void rdvSymbols_RowLoaded(object sender, Telerik.Windows.Controls.GridView.RowLoadedEventArgs e)
        {
            // Rows without a data item get no handler, so the right-click handler only selects a
            // bound symbol.
            if (e.Row.Item != null)
            {
                e.Row.MouseRightButtonDown += Row_MouseRightButtonDown;
            }
        }
        private void rdvSymbols_RowUnloaded(object sender, Telerik.Windows.Controls.GridView.RowUnloadedEventArgs e)
        {
            if (e.Row.Item != null)
            {
                // This mirrors the null check in rdvSymbols_RowLoaded, so only rows that received
                // the handler lose it.
                e.Row.MouseRightButtonDown -= Row_MouseRightButtonDown;
            }
        }

        /// <summary>
        /// A right click selects the row first, so the context menu's commands act on that symbol.
        /// </summary>
        private void Row_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.rdvSymbols.SelectedItem = ((Telerik.Windows.Controls.GridView.GridViewRowItem)sender).Item;
        }

        private void rdvSymbols_Sorting(object sender, Telerik.Windows.Controls.GridViewSortingEventArgs e)
        {
            // Whenever the grid would move to a descending sort, it gets no sort instead, so a
            // column toggles between ascending and unsorted.
            if (e.NewSortingState == Telerik.Windows.Controls.SortingState.Descending)
            {
                e.NewSortingState = Telerik.Windows.Controls.SortingState.None;
            }
        }

        #region IView Members

        public LicenseObjects LicenseObject { get { return (LicenseDefinitions.LicenseObjects); } }
        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase  ViewModelReference
        {
            get
            {
                // Returns null when the data context is unset or is not a ViewModelBase.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion

        #region IGauge Members

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        #endregion

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return pushes the edit; other keys pass through, and because the event is not
            // marked handled the grid still receives Return.
            if (e.Key == Key.Return)
            {
                BindingExpression expression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
                if (expression != null)
                {
                    // Writing the text to the source before CommitEdit means the committed row
                    // holds the typed value rather than waiting for the binding's own update
                    // trigger.
                    expression.UpdateSource();
                    this.rdvSymbols.CommitEdit();
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // With no binding on IsChecked, nothing is written and the row edit stays open.
            BindingExpression expression = ((CheckBox)sender).GetBindingExpression(CheckBox.IsCheckedProperty);
            if (expression != null)
            {
                expression.UpdateSource();
                this.rdvSymbols.CommitEdit();
            }
        }

    }
}
