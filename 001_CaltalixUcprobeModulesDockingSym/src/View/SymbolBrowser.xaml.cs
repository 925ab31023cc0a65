/*
 * Code-behind for a symbol browser with two tree-list grids, one for all symbols and one for
 * custom symbols, plus a tab control of symbol settings panels. The constructor builds the XAML
 * tree and then registers drag-and-drop and row-loaded handlers and sets the starting column
 * widths. Button clicks, double-clicks, tab changes and settings events are passed on to a
 * SymbolBrowserViewModel taken from DataContext, and they do nothing when DataContext is another
 * type. The view model's selected list decides which grid acts as the drag source. Each drag
 * carries a List<ProbeSymbol> payload that only diagram nodes or oscilloscope screens accept.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Telerik.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Telerik.Windows.Controls.DragDrop;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using System.Windows.Media.Effects;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.Oscilloscope;
using Syncfusion.Windows.Tools.Controls;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls.SymbolSettings;
using Telerik.Windows.Controls.GridView;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View
{
    #region SymbolBrowser
    /// <summary>
    /// Interaction logic for SymbolBrowser.xaml
    /// </summary>
    public partial class SymbolBrowser : UserControl
    {
        /// <summary>
        /// Starting widths for the all-symbols grid. SetInitial_WidthAll restores them before every
        /// layout calculation, so any resizing done by the user is dropped when SetLayout runs.
        /// </summary>
        private const double ALL_DEFAULT_NAME_COLUMN_WIDTH = 250;
        private const double ALL_DEFAULT_DESC_COLUMN_WIDTH = 130;
        private const double ALL_DEFAULT_USRDATA_COLUMN_WIDTH = 135;
        private const double ALL_DEFAULT_DATATYPE_COLUMN_WIDTH = 130;
        private const double ALL_DEFAULT_SIZE_COLUMN_WIDTH = 80;
        private const double ALL_DEFAULT_SIZEFILTERED_COLUMN_WIDTH = 80;
        private const double ALL_DEFAULT_MEMORYADDR_COLUMN_WIDTH = 105;
        private const double ALL_DEFAULT_DEVICE_COLUMN_WIDTH = 80;
        private const double ALL_DEFAULT_CORE_COLUMN_WIDTH = 80;

        /// <summary>
        /// Starting widths for the custom-symbols grid. They sum to 770, which sets the panel width
        /// SetLayout computes for that list.
        /// </summary>
        private const double CUSTOM_DEFAULT_NAME_COLUMN_WIDTH = 300;
        private const double CUSTOM_DEFAULT_USRDATA_COLUMN_WIDTH = 150;
        private const double CUSTOM_DEFAULT_DATATYPE_COLUMN_WIDTH = 150;
        private const double CUSTOM_DEFAULT_SIZE_COLUMN_WIDTH = 50;
        private const double CUSTOM_DEFAULT_MEMORYADDR_COLUMN_WIDTH = 120;
             



        #region Constructor

        /// <summary>
        /// InitializeComponent has to run first, because Init uses the named grids and columns that
        /// it creates.
        /// </summary>
        public SymbolBrowser()
        {
            this.InitializeComponent();

            //Init
            this.Init();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns null when DataContext is not a ViewModelBase. Callers cast the result again to
        /// SymbolBrowserViewModel and skip their work when that cast fails.
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get
            {
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion

        #region  Public Methods


        /// <summary>
        /// Only the all-symbols grid is expanded or collapsed here. The custom grid keeps its
        /// current state.
        /// </summary>
        internal void ExpandRows()
        {
            this.rdvSymbols.ExpandAllHierarchyItems();
        }

        internal void CollapseRows()
        {
            this.rdvSymbols.CollapseAllHierarchyItems();
        }

        

        /// <summary>
        /// Both flags are set explicitly, so exactly one of the two list tabs ends up selected.
        /// </summary>
        internal void Set_SB_SelectedList_All()
        {
            tab_AllList.IsSelected = true;
            tab_customList.IsSelected = false;

        }

        internal void Set_SB_SelectedList_Custom()
        {
            tab_AllList.IsSelected = false;
            tab_customList.IsSelected = true;

        }

        /// <param name="settings"></param>
        internal void SetLayout(SettingsType settings)
        {
            //Each column has an initial value for the width
            this.SetInitialColumnsWidth();

            //To get how much space left we calculate the gridview columns width 
            double colGridWidth = GetCurrent_ColumnsWidth(settings == SettingsType.CUSTOM_SYMBOL ? this.rdvCustomSymbols : this.rdvSymbols) + 34;

            // The panel width is the sum of the visible columns' measured widths plus 34. For
            // example, if the custom columns measure 300+150+150+50+120=770, colGrid becomes 804.
            // For all symbols, the nine columns measuring 1070 give 1104, then the device and
            // processor widths (80+80) are subtracted, which gives 944.
            if (settings == SettingsType.CUSTOM_SYMBOL)
            {
                colGrid.Width = new GridLength(colGridWidth);
            }
            else //ALL SYMBOLS
            {
                // The measured device and processor widths are taken off the all-symbols total, so
                // those two columns do not add to the panel width.
                double deviceCore_width = ALL_PROCESSOR_COL.ActualWidth + ALL_DEVICE_COL.ActualWidth;
                colGrid.Width = new GridLength(colGridWidth-deviceCore_width);
            }          
        }

        #endregion

        #region Private Methods


        private void SetInitialColumnsWidth()
        {

            this.SetInitial_WidthAll();
            this.SetInitial_WidthCustom();


        }

        private void SetInitial_WidthAll()
        {
            ALL_NAME_COL.Width = new GridViewLength(ALL_DEFAULT_NAME_COLUMN_WIDTH);
            ALL_DESC_COL.Width = new GridViewLength(ALL_DEFAULT_DESC_COLUMN_WIDTH);
            ALL_USRDATA_COL.Width = new GridViewLength(ALL_DEFAULT_USRDATA_COLUMN_WIDTH);
            ALL_DATATYPE_COL.Width = new GridViewLength(ALL_DEFAULT_DATATYPE_COLUMN_WIDTH);
            ALL_SIZE_COL.Width = new GridViewLength(ALL_DEFAULT_SIZE_COLUMN_WIDTH);
            ALL_SIZEFILTERED_COL.Width = new GridViewLength(ALL_DEFAULT_SIZEFILTERED_COLUMN_WIDTH);
            ALL_MEMORYADDR_COL.Width = new GridViewLength(ALL_DEFAULT_MEMORYADDR_COLUMN_WIDTH);
            ALL_DEVICE_COL.Width = new GridViewLength(ALL_DEFAULT_DEVICE_COLUMN_WIDTH);
            // The processor column is set from the device constant, so it starts at 80 like the
            // device column.
            ALL_PROCESSOR_COL.Width = new GridViewLength(ALL_DEFAULT_DEVICE_COLUMN_WIDTH);
        }


        private void SetInitial_WidthCustom()
        {
            CUSTOM_NAME_COL.Width = new GridViewLength(CUSTOM_DEFAULT_NAME_COLUMN_WIDTH);
            CUSTOM_USRDATA_COL.Width = new GridViewLength(CUSTOM_DEFAULT_USRDATA_COLUMN_WIDTH);
            CUSTOM_DATATYPE_COL.Width = new GridViewLength(CUSTOM_DEFAULT_DATATYPE_COLUMN_WIDTH);
            CUSTOM_SIZE_COL.Width = new GridViewLength(CUSTOM_DEFAULT_SIZE_COLUMN_WIDTH);
            CUSTOM_MEMORYADDR_COL.Width = new GridViewLength(CUSTOM_DEFAULT_MEMORYADDR_COLUMN_WIDTH);
        }

        /// <returns></returns>
        private double GetCurrent_ColumnsWidth(RadTreeListView list)
        {
            // The foreach casts each column to GridViewDataColumn, so every column in the list
            // must be of that type or the loop throws. Widths are read from ActualWidth, which is
            // the rendered size rather than the width that was requested.
            double totalWidth = 0;

            foreach (GridViewDataColumn column in list.Columns)
            {
                // Hidden columns are skipped, so hiding a column narrows the panel the next time
                // SetLayout runs.
                if (column.IsVisible)
                {
                    totalWidth +=  column.ActualWidth; 
                }
                
            }

            return totalWidth;

        }


        /// <summary>
        /// Passes one configuration change on to both the bit-field and the structure settings
        /// controls, so both refresh together.
        /// </summary>
        private void ArraySettings_OnConfigurationChanged()
        {
            bit_FieldSettings.SymbolSettings_OnConfigurationChanged();
            struct_Settings.SymbolSettings_OnConfigurationChanged();

        }

        /// <summary>
        /// After the view model receives the chosen structure member, the first visible settings
        /// tab is selected again, because the member change can alter which tabs are shown.
        /// </summary>
        private void Struct_Settings_OnSelectedMemberChanged(ProbeSymbol structureMember)
        {
            SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
            if (vmRef != null)
            {
                vmRef.Struct_Settings_OnSelectedMemberChanged(structureMember);

                //Update the selection
                Set_ActiveConfigurationTab();
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SymbolSettings_Tab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Copies the tab's visibility onto its content and selects the tab when it becomes
            // visible. Set_ActiveConfigurationTab then picks the first visible tab in item order,
            // so a tab that appears earlier in the list can win over the one that was just shown.
            if (sender is TabItemExt)
            {
                TabItemExt theTab = sender as TabItemExt;
                if (theTab != null && theTab.Content != null)
                {
                    (theTab.Content as FrameworkElement).Visibility = theTab.Visibility;

                    //Modify visualization if tab is collapsed/Visible
                    theTab.IsSelected = (theTab.Visibility == Visibility.Visible);

                    Set_ActiveConfigurationTab();
                }
            }

        }

        private void Set_ActiveConfigurationTab()
        {
            // Each item is cast to TabItemExt. The loop stops at the first visible tab, and if no
            // tab is visible the current selection stays as it is.
            foreach (TabItemExt tab in this.symbolSettings_Tab.Items)
            {
                if (tab.Visibility == Visibility.Visible)
                {
                    tab.IsSelected = true;
                    return;
                }

            }

        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControlExt_SelectedItemChangedEvent(object sender, SelectedItemChangedEventArgs e)
        {
            // The tab's Tag holds the view id string passed to the view model. A null or empty Tag
            // is ignored and leaves the view model's selected list unchanged.
            // Get_Current_TreeListView depends on that selection when a drag starts.
            TabItemExt theSelectedSB_ListItem = e.NewSelectedItem;
            if (theSelectedSB_ListItem != null && theSelectedSB_ListItem.Tag != null)
            {
                string viewId = theSelectedSB_ListItem.Tag.ToString();

                if (!string.IsNullOrEmpty(viewId))
                {
                    //Tell ViewModel the actual tab selected in case is custom or all symbols to apply sorting,.....
                    SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
                    if (vmRef != null)
                    {
                        vmRef.Set_SelectedSB_View(viewId);                        
                    }
                }

            }
            
        }
        #endregion

        #region Init

        /// <summary>
        /// The drag handlers are added on the UserControl itself, so routed drag events raised by
        /// either grid inside it reach these methods.
        /// </summary>
        private void Init()
        {
            // The RadDragAndDropManager requires an event handler for the DragQueryEvent.
            this.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnDragQuery));

            // The drag manager requires an event handler for the DragInfoEvent.
            this.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(OnDragInfo));

            // The drop manager requires an event handler for the DropInfoEvent.
            this.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(OnDropInfo));

            //The RowLoaded event lets you set extra properties of a row which are not available in the data binding
            this.rdvSymbols.RowLoaded += new EventHandler<RowLoadedEventArgs>(RdvSymbolsRowLoaded);
            // Both grids share one row-loaded handler, so their rows behave the same way.
            this.rdvCustomSymbols.RowLoaded += new EventHandler<RowLoadedEventArgs>(RdvSymbolsRowLoaded);


            //SETUP INITIAL LAYOUT.
            SetInitialColumnsWidth();

        }

        #region INIT LAYOUT

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RdvSymbolsRowLoaded(object sender, RowLoadedEventArgs e)
        {
            // Rows with no data item are skipped. Loaded data rows are made non-focusable and
            // given the double-click handler.
            if (e.Row.Item != null)
            {
                e.Row.Focusable = false;
                e.Row.MouseDoubleClick += RowMouseDoubleClick;
            }
        }
        #endregion

        #region Special Events (Buttons,...)

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_AddToSelectedControl_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons act on the view model's current selection rather than on any argument
            // from the view.
            SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
            if (vmRef != null)
            {
                vmRef.AddSelectedSymbolToControls();
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_AddToCustomSymbols_Click(object sender, RoutedEventArgs e)
        {
            SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
            if (vmRef != null)
            {
                vmRef.AddSelectedSymbolToCustomSymbols();
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RowMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Cast the sender to a GridViewRow object.
            GridViewRow row = sender as GridViewRow;

            // The double-click only acts when the row holds a ProbeSymbol. It then adds the view
            // model's selected symbol, not the row item itself. Marking the event handled in every
            // case stops it from bubbling further.
            if (row != null && row.Item is ProbeSymbol)
            {
                SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
                if (vmRef != null)
                {
                    vmRef.AddSelectedSymbolToControls();
                }
            }

            e.Handled = true;
        }
        #endregion

        #region Drag Drop Management

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragQuery(object sender, DragDropQueryEventArgs e)
        {
            // The source grid comes from the view model's selected list. When neither list
            // matches, no payload or cue is built, but the query is still accepted below.
            RadTreeListView treeView = Get_Current_TreeListView();

            if (treeView != null)
            {
                switch (e.Options.Status)
                {
                    case DragStatus.DragQuery:

                        //CREATE THE DRAG CUE
                        List<ProbeSymbol> payload = new List<ProbeSymbol>();
                        // The payload is copied into a new list, with each item cast to
                        // ProbeSymbol. The cue, however, binds to the live SelectedItems
                        // collection. OnDragInfo checks for this List<ProbeSymbol> type when
                        // deciding whether a drop target accepts the drag.
                        foreach (ProbeSymbol item in treeView.SelectedItems)
                        {
                            payload.Add(item);
                        }
                        e.Options.Payload = payload;
                        var dragCue = new TreeViewDragCue()
                        {
                            ItemTemplate = this.Resources["DataItemTemplate"] as DataTemplate,
                            ItemsSource = treeView.SelectedItems,
                        };

                        e.Options.DragCue = dragCue;

                        e.Options.ArrowCue = RadDragAndDropManager.GenerateArrowCue();
                        e.Options.ArrowCue.Opacity = 0.75;
                        break;

                    default:
                        break;
                }
            }

            // The query is accepted and marked handled for every status, not only DragQuery.
            e.QueryResult = true;
            e.Handled = true;
        }

        /// <returns></returns>
        private RadTreeListView Get_Current_TreeListView()
        {
            // Converts the view model's selected list to the matching grid. It returns null when
            // DataContext is not a SymbolBrowserViewModel or when the selection is neither ALL nor
            // CUSTOM.
            SymbolBrowserViewModel vmRef = this.ViewModelReference as SymbolBrowserViewModel;
            if (vmRef != null)
            {
                if (vmRef.SelectedSB_List == SymbolBrowserViewModel.SelectedView.ALL)
                {
                    return rdvSymbols;
                }
                else if (vmRef.SelectedSB_List == SymbolBrowserViewModel.SelectedView.CUSTOM)
                {
                    return rdvCustomSymbols;
                }
            }

            return null;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragInfo(object sender, DragDropEventArgs e)
        {
            // Runs only when the cue is a TreeViewDragCue, which is the type OnDragQuery creates.
            // A drop is possible only over a NodeView or an Oscilloscope_Screen_View with a
            // List<ProbeSymbol> payload. In the rejecting branches the cue's action text is left
            // as it was.
            var cue = e.Options.DragCue as TreeViewDragCue;
            if (cue != null)
            {
                switch (e.Options.Status)
                {
                    case DragStatus.DropPossible:

                        //Update the drag cue and indications graphics
                        if (e.Options.Destination is NodeView)
                        {
                            if (e.Options.Payload is List<ProbeSymbol>)
                            {
                                cue.IsDropPossible = true;
                                cue.DragActionContent = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SB_DropPossible;
                            }
                            else
                            {
                                cue.IsDropPossible = false;
                            }

                        }
                        else if (e.Options.Destination is Oscilloscope_Screen_View)
                        {
                            if (e.Options.Payload is List<ProbeSymbol>)
                            {
                                cue.IsDropPossible = true;
                                cue.DragActionContent = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SB_DropPossible;
                            }
                            else
                            {
                                cue.IsDropPossible = false;
                            }


                        }
                        else
                        {
                            cue.IsDropPossible = false;
                        }

                        break;

                    // Clears the action text so the cue stops showing the drop-possible message.
                    case DragStatus.DropImpossible:
                        cue.DragActionContent = null;
                        cue.IsDropPossible = false;
                        break;

                    default:
                        break;
                }
            }

        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
        }
        #endregion

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UsrSymbolBrowser_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid height is the control height minus the toolbar height minus a 25 margin.
            // For example, 600 - 40 - 25 gives 535. When that result is zero or less and the
            // height changed, the grid takes the event's previous height instead, and UpdateLayout
            // applies it at once.
            double availableHeight = usrSymbolBrowser.ActualHeight - toolBarManager.ActualHeight -25;

            if (availableHeight > 0)
            {
                grd_Symbols.Height = availableHeight;
            }
            else if (e.HeightChanged)
            {
                grd_Symbols.Height = e.PreviousSize.Height;
                grd_Symbols.UpdateLayout();

            }

        }
        #endregion

    }
    #endregion

}
