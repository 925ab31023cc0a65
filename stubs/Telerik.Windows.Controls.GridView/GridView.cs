// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.GridView): the grid, the tree list and
// their columns. A grid shows a WPF ListView whose GridView is built from Columns (Header,
// DataMemberBinding or CellTemplate, Width, IsVisible; columns are generated from the item's public
// properties when AutoGenerateColumns is on and none are given). Each row is a GridViewRow, made a
// drag source for RadDragAndDropManager and announced by RowLoaded/RowUnloaded; a click selects
// (SelectedItem, SelectedItems, SelectionMode). The columns are the grid's logical children, so their
// own bindings take the grid's DataContext. A column's ActualWidth is the shown column's width, and
// ColumnWidthChanging/ColumnWidthChanged are raised when it changes. The grid shows only the rows that
// pass every FilterDescriptors entry. RadTreeListView shows each row's child rows (from the
// ItemsSource binding path of ChildTableDefinitions) under it, indented, behind a +/- button in the
// first column; ExpandAllHierarchyItems/CollapseAllHierarchyItems show or hide them all. No sorting,
// grouping or editing of its own; cells are plain WPF GridView cells (GridViewCell is never made).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using WpfGridView = System.Windows.Controls.GridView;
using WpfGridViewColumn = System.Windows.Controls.GridViewColumn;

namespace Telerik.Windows.Controls
{
    public enum SortingState
    {
        None,
        Ascending,
        Descending
    }

    public enum GridViewLengthUnitType
    {
        Auto,
        Pixel,
        SizeToCells,
        SizeToHeader,
        Star
    }

    /// <summary>A column width: a number of pixels, Auto, or a size taken from cells or header.</summary>
    public struct GridViewLength
    {
        public GridViewLength(double value)
            : this(value, GridViewLengthUnitType.Pixel)
        {
        }

        public GridViewLength(double value, GridViewLengthUnitType type)
        {
            Value = value;
            UnitType = type;
        }

        public static GridViewLength Auto => new GridViewLength(1.0, GridViewLengthUnitType.Auto);

        public double Value { get; }

        public GridViewLengthUnitType UnitType { get; }

        public bool IsAuto => UnitType == GridViewLengthUnitType.Auto;

        public bool IsAbsolute => UnitType == GridViewLengthUnitType.Pixel;
    }

    /// <summary>
    /// A column of a grid, shown as a WPF GridViewColumn: Header, CellTemplate, Width (a pixel width,
    /// or sized to its cells) and IsVisible. ActualWidth is the width it takes on screen.
    /// </summary>
    public class GridViewColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(GridViewColumn),
                new PropertyMetadata(null, (d, e) => ((GridViewColumn)d).ShownColumn.Header = e.NewValue));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridViewLength), typeof(GridViewColumn),
                new PropertyMetadata(GridViewLength.Auto, (d, e) => ((GridViewColumn)d).OnWidthChanged(), CoerceWidth));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(GridViewColumn),
                new PropertyMetadata(null, (d, e) => ((GridViewColumn)d).OnCellsChanged()));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(GridViewColumn),
                new PropertyMetadata(true, (d, e) => ((GridViewColumn)d).OnIsVisibleChanged()));

        // Read-only and registered by name, so a binding to "ActualWidth" hears of each change.
        private static readonly DependencyPropertyKey ActualWidthPropertyKey =
            DependencyProperty.RegisterReadOnly("ActualWidth", typeof(double), typeof(GridViewColumn), new PropertyMetadata(0.0));

        private DataTemplate hierarchyCell;
        private DataTemplate hierarchyCellFor;
        private BindingBase hierarchyBindingFor;
        private bool pushingWidth;
        private bool userResizing;

        public GridViewColumn()
        {
            ShownColumn = new WpfGridViewColumn();
            ((INotifyPropertyChanged)ShownColumn).PropertyChanged += OnShownColumnPropertyChanged;
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public GridViewLength Width
        {
            get => (GridViewLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        /// <summary>The width the column takes on screen: its pixel width, the width its cells gave an auto column, 0 while hidden.</summary>
        public double ActualWidth => (double)GetValue(ActualWidthPropertyKey.DependencyProperty);

        /// <summary>The WPF column that shows this one in the grid's ListView.</summary>
        internal WpfGridViewColumn ShownColumn { get; }

        /// <summary>The grid whose Columns hold this column.</summary>
        internal GridViewDataControl Owner { get; set; }

        /// <summary>Made by the grid from a property of the items (AutoGenerateColumns).</summary>
        internal bool IsAutoGenerated { get; set; }

        /// <summary>The binding a cell shows as text when there is no CellTemplate.</summary>
        internal virtual BindingBase CellBinding => null;

        /// <summary>
        /// Gives the WPF column its cells: the CellTemplate, else a text of CellBinding; the first
        /// column of a tree list gets them behind the row's indent and +/- button.
        /// </summary>
        internal void ShowCells(bool withHierarchy)
        {
            DataTemplate template = CellTemplate;
            BindingBase binding = CellBinding;

            if (withHierarchy)
            {
                if (hierarchyCell == null || hierarchyCellFor != template || hierarchyBindingFor != binding)
                {
                    hierarchyCell = GridViewRow.CreateHierarchyCell(template, binding);
                    hierarchyCellFor = template;
                    hierarchyBindingFor = binding;
                }

                template = hierarchyCell;
            }

            if (template != null)
            {
                if (ShownColumn.DisplayMemberBinding != null)
                {
                    ShownColumn.DisplayMemberBinding = null;
                }

                if (ShownColumn.CellTemplate != template)
                {
                    ShownColumn.CellTemplate = template;
                }
            }
            else
            {
                if (ShownColumn.CellTemplate != null)
                {
                    ShownColumn.CellTemplate = null;
                }

                if (ShownColumn.DisplayMemberBinding != binding)
                {
                    ShownColumn.DisplayMemberBinding = binding;
                }
            }
        }

        /// <summary>
        /// Sets ActualWidth from the shown column, raising the grid's ColumnWidthChanging and
        /// ColumnWidthChanged around the change.
        /// </summary>
        internal void UpdateActualWidth(bool raiseChanging)
        {
            double old = ActualWidth;
            double now;
            if (!IsVisible)
            {
                now = 0.0;
            }
            else if (Width.IsAbsolute)
            {
                now = Width.Value;
            }
            else
            {
                now = Owner == null ? 0.0 : ShownColumn.ActualWidth;
            }

            if (double.IsNaN(now) || now == old)
            {
                return;
            }

            GridViewDataControl owner = Owner;
            if (owner != null && raiseChanging)
            {
                owner.RaiseColumnWidthChanging(new ColumnWidthChangingEventArgs
                {
                    Column = this,
                    OriginalWidth = new GridViewLength(old),
                    NewWidth = new GridViewLength(now)
                });
            }

            SetValue(ActualWidthPropertyKey, now);

            owner?.RaiseColumnWidthChanged(new ColumnWidthChangedEventArgs
            {
                Column = this,
                OriginalWidth = new GridViewLength(old),
                NewWidth = new GridViewLength(now)
            });
        }

        /// <summary>The cells' source changed: the grid gives the WPF column its cells again.</summary>
        internal void OnCellsChanged()
        {
            if (Owner != null)
            {
                Owner.ShowColumns();
            }
            else
            {
                ShowCells(false);
            }
        }

        // Auto set on a column that already sizes to its cells sizes it to the cells shown now.
        private static object CoerceWidth(DependencyObject d, object baseValue)
        {
            var column = (GridViewColumn)d;
            if (!((GridViewLength)baseValue).IsAbsolute && !column.Width.IsAbsolute && !column.userResizing)
            {
                column.RefitShownColumn();
            }

            return baseValue;
        }

        private void RefitShownColumn()
        {
            double shown = ShownColumn.ActualWidth;
            if (shown <= 0.0 || double.IsNaN(shown))
            {
                return;
            }

            pushingWidth = true;
            try
            {
                // A WPF auto column measures its cells again only after it leaves the auto state.
                ShownColumn.Width = shown;
                ShownColumn.Width = double.NaN;
            }
            finally
            {
                pushingWidth = false;
            }
        }

        private void OnWidthChanged()
        {
            if (!userResizing)
            {
                PushWidth(Width);
            }

            UpdateActualWidth(!userResizing);
        }

        private void PushWidth(GridViewLength width)
        {
            pushingWidth = true;
            try
            {
                ShownColumn.Width = width.IsAbsolute ? width.Value : double.NaN;
            }
            finally
            {
                pushingWidth = false;
            }
        }

        private void OnIsVisibleChanged()
        {
            Owner?.ShowColumns();
            UpdateActualWidth(true);
        }

        private void OnShownColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActualWidth")
            {
                UpdateActualWidth(true);
            }
            else if (e.PropertyName == "Width" && !pushingWidth)
            {
                // The user dragged the header's edge: the column takes that pixel width.
                double shown = ShownColumn.Width;
                GridViewLength next = double.IsNaN(shown) ? GridViewLength.Auto : new GridViewLength(shown);
                GridViewDataControl owner = Owner;
                if (owner != null)
                {
                    var changing = new ColumnWidthChangingEventArgs
                    {
                        Column = this,
                        OriginalWidth = new GridViewLength(ActualWidth),
                        NewWidth = next
                    };
                    owner.RaiseColumnWidthChanging(changing);
                    if (changing.Cancel)
                    {
                        PushWidth(Width);
                        return;
                    }
                }

                userResizing = true;
                try
                {
                    Width = next;
                }
                finally
                {
                    userResizing = false;
                }
            }
        }
    }

    /// <summary>A column whose cells show DataMemberBinding of the row's item as text, unless a CellTemplate is given.</summary>
    public class GridViewDataColumn : GridViewColumn
    {
        private Binding dataMemberBinding;

        public Binding DataMemberBinding
        {
            get => dataMemberBinding;
            set
            {
                dataMemberBinding = value;
                OnCellsChanged();
            }
        }

        internal override BindingBase CellBinding => dataMemberBinding;
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
    }

    /// <summary>A level of a tree list's hierarchy; the path of the ItemsSource binding names each row's child items.</summary>
    public class TreeListViewTableDefinition : DependencyObject
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(TreeListViewTableDefinition));

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The property path of each item that holds its child items ("SubSymbols"), or null.</summary>
        internal string ChildPath => (BindingOperations.GetBinding(this, ItemsSourceProperty)?.Path?.Path) ?? (ItemsSource as string);
    }

    public class GridViewSortingEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }

        public SortingState OldSortingState { get; set; }

        public SortingState NewSortingState { get; set; }

        public bool Cancel { get; set; }
    }

    public class ColumnWidthChangedEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }

        public GridViewLength OriginalWidth { get; set; }

        public GridViewLength NewWidth { get; set; }
    }

    public class ColumnWidthChangingEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }

        public GridViewLength OriginalWidth { get; set; }

        public GridViewLength NewWidth { get; set; }

        /// <summary>Set by a handler to keep the width the user is dragging the column away from.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Base of RadGridView and RadTreeListView: shows the rows in a WPF ListView with a GridView made
    /// from Columns, keeps the selection (SelectedItem, SelectedItems) and applies FilterDescriptors.
    /// </summary>
    public abstract class GridViewDataControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(GridViewDataControl),
                new PropertyMetadata(null, (d, e) => ((GridViewDataControl)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridViewDataControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((GridViewDataControl)d).OnSelectedItemChanged(e.NewValue)));

        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeof(GridViewDataControl),
                new PropertyMetadata(true, (d, e) => ((GridViewDataControl)d).GenerateColumns()));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(GridViewDataControl));

        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register("ShowGroupPanel", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(GridViewDataControl),
                new PropertyMetadata(SelectionMode.Single, (d, e) => ((GridViewDataControl)d).OnSelectionModeChanged((SelectionMode)e.NewValue)));

        private const string RowsPartName = "PART_Rows";

        private readonly WpfGridView shownView = new WpfGridView();
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();
        private readonly List<GridViewColumn> ownColumns = new List<GridViewColumn>();
        private Type generatedFor;
        private bool syncingSelection;

        protected GridViewDataControl()
        {
            Rows = new GridViewRowsList(this) { View = shownView };
            AddLogicalChild(Rows);

            var template = new ControlTemplate(typeof(GridViewDataControl))
            {
                VisualTree = new FrameworkElementFactory(typeof(ContentPresenter), RowsPartName)
            };
            Template = template;

            Columns.CollectionChanged += (s, e) => OnColumnsChanged();
            FilterDescriptors.CollectionChanged += (s, e) => ApplyFilters();
            selectedItems.CollectionChanged += (s, e) => OnSelectedItemsChanged();
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnRowsSelectionChanged));
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The selected item. A value that is not among the rows (such as a copy a view model keeps)
        /// stays the SelectedItem; the rows then keep the selection they show.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The selected items, in the order the rows show them selected.</summary>
        public IList SelectedItems => selectedItems;

        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public bool ShowGroupPanel
        {
            get => (bool)GetValue(ShowGroupPanelProperty);
            set => SetValue(ShowGroupPanelProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<RowUnloadedEventArgs> RowUnloaded;

        /// <summary>Raised when a header click sorts; the stand-in does not sort, so never raises it.</summary>
        public event EventHandler<GridViewSortingEventArgs> Sorting;

        public event EventHandler<ColumnWidthChangedEventArgs> ColumnWidthChanged;

        public event EventHandler<ColumnWidthChangingEventArgs> ColumnWidthChanging;

        /// <summary>The ListView that shows the rows.</summary>
        internal GridViewRowsList Rows { get; }

        /// <summary>Whether the first shown column carries the rows' indent and +/- buttons.</summary>
        internal virtual bool IsHierarchical => false;

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object> { Rows };
                children.AddRange(ownColumns);
                return children.GetEnumerator();
            }
        }

        /// <summary>Ends the edit of the current row, keeping the values entered; cells edit through their own templates, so it reports true.</summary>
        public bool CommitEdit() => true;

        /// <summary>Brings the row of the item into view.</summary>
        public void ScrollIntoView(object dataItem)
        {
            if (dataItem == null)
            {
                return;
            }

            ShowRowOf(dataItem);
            if (Rows.Items.Contains(dataItem))
            {
                Rows.ScrollIntoView(dataItem);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild(RowsPartName) is ContentPresenter presenter)
            {
                presenter.Content = Rows;
            }
        }

        internal void RaiseColumnWidthChanging(ColumnWidthChangingEventArgs e) => ColumnWidthChanging?.Invoke(this, e);

        internal void RaiseColumnWidthChanged(ColumnWidthChangedEventArgs e) => ColumnWidthChanged?.Invoke(this, e);

        /// <summary>Shows the visible columns, in order, in the ListView's GridView, and gives each its cells.</summary>
        internal void ShowColumns()
        {
            List<GridViewColumn> visible = Columns.Where(c => c != null && c.IsVisible).ToList();
            GridViewColumn hierarchyColumn = IsHierarchical ? visible.FirstOrDefault() : null;

            foreach (GridViewColumn column in Columns.Where(c => c != null))
            {
                column.ShowCells(column == hierarchyColumn);
            }

            System.Windows.Controls.GridViewColumnCollection shown = shownView.Columns;
            for (int i = 0; i < visible.Count; i++)
            {
                WpfGridViewColumn wanted = visible[i].ShownColumn;
                int at = shown.IndexOf(wanted);
                if (at == i)
                {
                    continue;
                }

                if (at > i)
                {
                    shown.Move(at, i);
                }
                else
                {
                    shown.Insert(i, wanted);
                }
            }

            while (shown.Count > visible.Count)
            {
                shown.RemoveAt(shown.Count - 1);
            }

            foreach (GridViewColumn column in Columns.Where(c => c != null))
            {
                column.UpdateActualWidth(true);
            }
        }

        /// <summary>A row container is ready for its item: it becomes a drag source, gets its place in the hierarchy, and RowLoaded is raised.</summary>
        internal void OnRowPrepared(GridViewRow row, object item)
        {
            global::Telerik.Windows.Controls.DragDrop.RadDragAndDropManager.SetAllowDrag(row, true);
            PrepareRow(row, item);
            RowLoaded?.Invoke(this, new RowLoadedEventArgs(row));
        }

        /// <summary>A row container leaves its item.</summary>
        internal void OnRowCleared(GridViewRow row)
        {
            RowUnloaded?.Invoke(this, new RowUnloadedEventArgs(row));
        }

        /// <summary>Sets up a row for its item (the tree list's indent and +/- button).</summary>
        internal virtual void PrepareRow(GridViewRow row, object item)
        {
        }

        /// <summary>Hands the rows to the ListView after ItemsSource changed.</summary>
        internal virtual void ShowRows()
        {
        }

        /// <summary>Shows only the rows that pass every filter descriptor.</summary>
        internal virtual void ApplyFilters()
        {
        }

        /// <summary>Brings the shown rows up to date now, if a change is waiting.</summary>
        internal virtual void EnsureRows()
        {
        }

        /// <summary>Makes the item's row shown if it is in the data (the tree list expands its parents).</summary>
        internal virtual void ShowRowOf(object item)
        {
            EnsureRows();
        }

        /// <summary>ItemsSource (or a collection in it) changed its items.</summary>
        internal virtual void OnSourceCollectionChanged()
        {
        }

        /// <summary>Runs a change of the ListView's items, then shows the kept selection on the rows again.</summary>
        internal void ChangeRows(Action change)
        {
            bool was = syncingSelection;
            syncingSelection = true;
            try
            {
                change();
            }
            finally
            {
                syncingSelection = was;
            }

            PushSelectionToRows();
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                CollectionChangedEventManager.RemoveHandler(oldCollection, OnItemsSourceCollectionChanged);
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                CollectionChangedEventManager.AddHandler(newCollection, OnItemsSourceCollectionChanged);
            }

            GenerateColumns();
            ShowRows();
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            GenerateColumns();
            OnSourceCollectionChanged();
        }

        private void OnColumnsChanged()
        {
            foreach (GridViewColumn gone in ownColumns.Where(c => !Columns.Contains(c)).ToList())
            {
                ownColumns.Remove(gone);
                gone.Owner = null;
                RemoveLogicalChild(gone);
                gone.UpdateActualWidth(false);
            }

            foreach (GridViewColumn added in Columns.Where(c => c != null && !ownColumns.Contains(c)).ToList())
            {
                ownColumns.Add(added);
                added.Owner = this;
                AddLogicalChild(added);
            }

            ShowColumns();
        }

        /// <summary>
        /// With AutoGenerateColumns on and no columns given, makes one text column per public
        /// property of the items' type (the element type of ItemsSource, else its first item's).
        /// </summary>
        private void GenerateColumns()
        {
            if (Columns.Any(c => c != null && !c.IsAutoGenerated))
            {
                return;
            }

            Type itemType = AutoGenerateColumns ? ItemTypeOf(ItemsSource) : null;
            if (itemType == generatedFor)
            {
                return;
            }

            foreach (GridViewColumn old in Columns.Where(c => c != null && c.IsAutoGenerated).ToList())
            {
                Columns.Remove(old);
            }

            generatedFor = itemType;
            if (itemType == null)
            {
                return;
            }

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(itemType))
            {
                if (!property.IsBrowsable)
                {
                    continue;
                }

                Columns.Add(new GridViewDataColumn
                {
                    Header = property.DisplayName,
                    DataMemberBinding = new Binding(property.Name) { Mode = BindingMode.OneWay },
                    IsAutoGenerated = true
                });
            }
        }

        private static Type ItemTypeOf(IEnumerable source)
        {
            if (source == null)
            {
                return null;
            }

            Type declared = source.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault(t => t != typeof(object) && !t.IsInterface && !t.IsAbstract);
            if (declared != null)
            {
                return declared;
            }

            foreach (object item in source)
            {
                if (item != null)
                {
                    return item.GetType();
                }
            }

            return null;
        }

        private void OnSelectionModeChanged(SelectionMode mode)
        {
            ChangeRows(() => Rows.SelectionMode = mode);
        }

        /// <summary>The user (or the ListView) changed the rows' selection: SelectedItems and SelectedItem follow it.</summary>
        private void OnRowsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != Rows)
            {
                return;
            }

            // The grid's own selection event is not the ListView's: keep it from reaching outer selectors.
            e.Handled = true;
            if (syncingSelection)
            {
                return;
            }

            syncingSelection = true;
            try
            {
                selectedItems.Clear();
                foreach (object item in Rows.SelectedItems)
                {
                    selectedItems.Add(item);
                }

                object selected;
                if (e.AddedItems.Count > 0)
                {
                    selected = e.AddedItems[e.AddedItems.Count - 1];
                }
                else if (SelectedItem != null && Rows.SelectedItems.Contains(SelectedItem))
                {
                    selected = SelectedItem;
                }
                else
                {
                    selected = Rows.SelectedItem;
                }

                SetCurrentValue(SelectedItemProperty, selected);
            }
            finally
            {
                syncingSelection = false;
            }
        }

        /// <summary>
        /// SelectedItem set by a binding or code: a row's item selects that row alone, null clears the
        /// selection, and anything else (not among the rows) is kept as it is.
        /// </summary>
        private void OnSelectedItemChanged(object item)
        {
            if (syncingSelection)
            {
                return;
            }

            EnsureRows();
            if (item != null && !Rows.Items.Contains(item))
            {
                return;
            }

            syncingSelection = true;
            try
            {
                selectedItems.Clear();
                if (item != null)
                {
                    selectedItems.Add(item);
                }
            }
            finally
            {
                syncingSelection = false;
            }

            PushSelectionToRows();
        }

        /// <summary>SelectedItems changed by code: the rows show it, and SelectedItem is one of them.</summary>
        private void OnSelectedItemsChanged()
        {
            if (syncingSelection)
            {
                return;
            }

            PushSelectionToRows();
            if (SelectedItem == null || !selectedItems.Contains(SelectedItem))
            {
                syncingSelection = true;
                try
                {
                    SetCurrentValue(SelectedItemProperty, selectedItems.Count > 0 ? selectedItems[0] : null);
                }
                finally
                {
                    syncingSelection = false;
                }
            }
        }

        /// <summary>Selects, in the ListView, the selected items that are among its rows.</summary>
        private void PushSelectionToRows()
        {
            bool was = syncingSelection;
            syncingSelection = true;
            try
            {
                List<object> shown = selectedItems.Where(i => Rows.Items.Contains(i)).ToList();
                if (shown.Count == 0 && SelectedItem != null && Rows.Items.Contains(SelectedItem))
                {
                    shown.Add(SelectedItem);
                }

                if (Rows.SelectionMode == SelectionMode.Single)
                {
                    Rows.SelectedItem = shown.FirstOrDefault();
                }
                else
                {
                    Rows.Select(shown);
                }
            }
            finally
            {
                syncingSelection = was;
            }
        }
    }

    /// <summary>A grid of rows, one per item of ItemsSource, filtered through a collection view.</summary>
    public class RadGridView : GridViewDataControl
    {
        private ICollectionView rowsView;
        private bool ownsView;
        private bool filtered;

        /// <summary>Raised once the rows of a new ItemsSource are handed to the list.</summary>
        public event EventHandler DataLoaded;

        public bool CanUserFreezeColumns { get; set; } = true;

        public bool CanUserReorderColumns { get; set; } = true;

        internal override void ShowRows()
        {
            if (ownsView)
            {
                ((CollectionView)rowsView).DetachFromSourceCollection();
            }

            rowsView = ViewOf(ItemsSource);
            ownsView = rowsView is ListCollectionView && !ReferenceEquals(rowsView, ItemsSource);
            filtered = false;
            ChangeRows(() =>
            {
                Rows.ItemsSource = rowsView;
                FilterView();
            });
            DataLoaded?.Invoke(this, EventArgs.Empty);
        }

        internal override void ApplyFilters()
        {
            ChangeRows(FilterView);
        }

        // A view of the grid's own, so the filter reaches no other list of the same collection;
        // a view given as ItemsSource (QueryableCollectionView) is filtered itself.
        private static ICollectionView ViewOf(IEnumerable source)
        {
            switch (source)
            {
                case null:
                    return null;
                case ICollectionView view:
                    return view;
                case IList list:
                    return new ListCollectionView(list);
                default:
                    return CollectionViewSource.GetDefaultView(source);
            }
        }

        private void FilterView()
        {
            if (rowsView == null || !rowsView.CanFilter)
            {
                return;
            }

            var queryable = rowsView as QueryableCollectionView;
            if (FilterDescriptors.Count > 0)
            {
                rowsView.Filter = item => FilterDescriptors.Passes(item) && (queryable == null || queryable.PassesOwnFilters(item));
                filtered = true;
            }
            else if (filtered)
            {
                filtered = false;
                if (queryable != null)
                {
                    queryable.ApplyOwnFilters();
                }
                else
                {
                    rowsView.Filter = null;
                }
            }
        }
    }

    /// <summary>A grid whose rows hold child rows (ChildTableDefinitions), shown indented under an expanded row.</summary>
    public class RadTreeListView : GridViewDataControl
    {
        private const double IndentStep = 16.0;

        private readonly GridViewRowCollection rows = new GridViewRowCollection();
        private readonly HashSet<object> expanded = new HashSet<object>(ReferenceComparer.Instance);
        private readonly Dictionary<object, RowPlace> places = new Dictionary<object, RowPlace>(ReferenceComparer.Instance);
        private readonly Dictionary<object, bool> passes = new Dictionary<object, bool>(ReferenceComparer.Instance);
        private readonly List<INotifyCollectionChanged> watchedChildren = new List<INotifyCollectionChanged>();
        private bool rebuildPending;

        public RadTreeListView()
        {
            Rows.ItemsSource = rows;
        }

        /// <summary>The hierarchy levels: where each row's child rows come from.</summary>
        public Collection<TreeListViewTableDefinition> ChildTableDefinitions { get; } = new Collection<TreeListViewTableDefinition>();

        internal override bool IsHierarchical => true;

        private string ChildPath => ChildTableDefinitions.Count > 0 ? ChildTableDefinitions[0].ChildPath : null;

        /// <summary>Expands every row that has child rows, at every level.</summary>
        public void ExpandAllHierarchyItems()
        {
            var onPath = new HashSet<object>(ReferenceComparer.Instance);
            ExpandAll(ItemsSource, onPath);
            ScheduleRebuild();
        }

        /// <summary>Collapses every row, so only the top rows show.</summary>
        public void CollapseAllHierarchyItems()
        {
            expanded.Clear();
            ScheduleRebuild();
        }

        internal override void ShowRows()
        {
            expanded.Clear();
            ScheduleRebuild();
        }

        internal override void ApplyFilters() => ScheduleRebuild();

        internal override void OnSourceCollectionChanged() => ScheduleRebuild();

        internal override void EnsureRows()
        {
            if (rebuildPending)
            {
                rebuildPending = false;
                Rebuild();
            }
        }

        internal override void ShowRowOf(object item)
        {
            EnsureRows();
            if (rows.Contains(item))
            {
                return;
            }

            var parents = new List<object>();
            if (FindParents(ItemsSource, item, parents, new HashSet<object>(ReferenceComparer.Instance)))
            {
                foreach (object parent in parents)
                {
                    expanded.Add(parent);
                }

                rebuildPending = false;
                Rebuild();
            }
        }

        internal override void PrepareRow(GridViewRow row, object item)
        {
            places.TryGetValue(item, out RowPlace place);
            row.ShowHierarchy(new Thickness(place.Level * IndentStep, 0, 0, 0), place.HasChildren, expanded.Contains(item));
        }

        /// <summary>A row's +/- button was clicked.</summary>
        internal void SetExpanded(object item, bool isExpanded)
        {
            if (item == null || item == DependencyProperty.UnsetValue)
            {
                return;
            }

            if (isExpanded)
            {
                expanded.Add(item);
            }
            else
            {
                expanded.Remove(item);
            }

            ScheduleRebuild();
        }

        private void ScheduleRebuild()
        {
            if (rebuildPending)
            {
                return;
            }

            rebuildPending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(EnsureRows));
        }

        /// <summary>Lists the shown rows: the top items, and under each expanded one its child rows; with filters, only the items that pass or hold one that passes.</summary>
        private void Rebuild()
        {
            foreach (INotifyCollectionChanged watched in watchedChildren)
            {
                CollectionChangedEventManager.RemoveHandler(watched, OnChildrenChanged);
            }

            watchedChildren.Clear();
            places.Clear();
            passes.Clear();

            var shown = new List<object>();
            if (ItemsSource != null)
            {
                AddRows(ItemsSource, 0, shown, new HashSet<object>(ReferenceComparer.Instance));
            }

            passes.Clear();
            ChangeRows(() => rows.ReplaceAll(shown));
        }

        private void AddRows(IEnumerable items, int level, List<object> shown, HashSet<object> onPath)
        {
            bool filtering = FilterDescriptors.Count > 0;
            foreach (object item in items)
            {
                if (item == null || (filtering && !SubtreePasses(item, onPath)))
                {
                    continue;
                }

                IEnumerable children = ChildrenOf(item);

                // An item that is its own ancestor shows without children.
                if (children == null || !onPath.Add(item))
                {
                    shown.Add(item);
                    places[item] = new RowPlace(level, false);
                    continue;
                }

                bool hasChildren = children.Cast<object>().Any(c => c != null && (!filtering || SubtreePasses(c, onPath)));
                shown.Add(item);
                places[item] = new RowPlace(level, hasChildren);
                if (hasChildren && expanded.Contains(item))
                {
                    if (children is INotifyCollectionChanged observable)
                    {
                        CollectionChangedEventManager.AddHandler(observable, OnChildrenChanged);
                        watchedChildren.Add(observable);
                    }

                    AddRows(children, level + 1, shown, onPath);
                }

                onPath.Remove(item);
            }
        }

        /// <summary>Whether the item or one of its descendants passes every filter descriptor.</summary>
        private bool SubtreePasses(object item, HashSet<object> onPath)
        {
            if (passes.TryGetValue(item, out bool known))
            {
                return known;
            }

            bool result = FilterDescriptors.Passes(item);
            if (!result && onPath.Add(item))
            {
                IEnumerable children = ChildrenOf(item);
                if (children != null)
                {
                    result = children.Cast<object>().Any(c => c != null && SubtreePasses(c, onPath));
                }

                onPath.Remove(item);
            }

            passes[item] = result;
            return result;
        }

        private IEnumerable ChildrenOf(object item)
        {
            string path = ChildPath;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            object children = MemberAccess.GetValue(item, path);
            return children is string ? null : children as IEnumerable;
        }

        private void ExpandAll(IEnumerable items, HashSet<object> onPath)
        {
            if (items == null)
            {
                return;
            }

            foreach (object item in items)
            {
                if (item == null)
                {
                    continue;
                }

                IEnumerable children = ChildrenOf(item);
                if (children != null && onPath.Add(item))
                {
                    expanded.Add(item);
                    ExpandAll(children, onPath);
                    onPath.Remove(item);
                }
            }
        }

        private bool FindParents(IEnumerable items, object target, List<object> parents, HashSet<object> onPath)
        {
            if (items == null)
            {
                return false;
            }

            foreach (object item in items)
            {
                if (ReferenceEquals(item, target))
                {
                    return true;
                }

                if (item == null || !onPath.Add(item))
                {
                    continue;
                }

                parents.Add(item);
                if (FindParents(ChildrenOf(item), target, parents, onPath))
                {
                    return true;
                }

                parents.RemoveAt(parents.Count - 1);
                onPath.Remove(item);
            }

            return false;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e) => ScheduleRebuild();

        private struct RowPlace
        {
            public RowPlace(int level, bool hasChildren)
            {
                Level = level;
                HasChildren = hasChildren;
            }

            public int Level { get; }

            public bool HasChildren { get; }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A row of a grid: the ListView's item container for one item.</summary>
    public class GridViewRowItem : ListViewItem
    {
        public object Item => DataContext;
    }

    /// <summary>
    /// A data row. A click selects it (also when the project makes it not focusable); in a tree list
    /// its first cell is indented by its level and holds a +/- button that shows its child rows.
    /// </summary>
    public class GridViewRow : GridViewRowItem
    {
        private static readonly DependencyProperty IndentProperty =
            DependencyProperty.Register("Indent", typeof(Thickness), typeof(GridViewRow), new PropertyMetadata(new Thickness(0)));

        private static readonly DependencyProperty ExpanderVisibilityProperty =
            DependencyProperty.Register("ExpanderVisibility", typeof(Visibility), typeof(GridViewRow), new PropertyMetadata(Visibility.Hidden));

        private static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(GridViewRow), new PropertyMetadata(false, OnIsExpandedChanged));

        private static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register("Glyph", typeof(string), typeof(GridViewRow), new PropertyMetadata("+"));

        private bool settingHierarchy;

        /// <summary>
        /// The first cell of a tree list's row: the indent and +/- button of the row, then the
        /// column's CellTemplate or its binding's text.
        /// </summary>
        internal static DataTemplate CreateHierarchyCell(DataTemplate cellTemplate, BindingBase binding)
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));

            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(DockPanel.DockProperty, Dock.Left);
            expander.SetValue(FrameworkElement.WidthProperty, 16.0);
            expander.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            expander.SetValue(UIElement.FocusableProperty, false);
            expander.SetBinding(FrameworkElement.MarginProperty, ToRow(IndentProperty, BindingMode.OneWay));
            expander.SetBinding(UIElement.VisibilityProperty, ToRow(ExpanderVisibilityProperty, BindingMode.OneWay));
            expander.SetBinding(ToggleButton.IsCheckedProperty, ToRow(IsExpandedProperty, BindingMode.TwoWay));
            expander.SetBinding(ContentControl.ContentProperty, ToRow(GlyphProperty, BindingMode.OneWay));
            panel.AppendChild(expander);

            FrameworkElementFactory content;
            if (cellTemplate != null)
            {
                content = new FrameworkElementFactory(typeof(ContentPresenter));
                content.SetBinding(ContentPresenter.ContentProperty, new Binding());
                content.SetValue(ContentPresenter.ContentTemplateProperty, cellTemplate);
            }
            else
            {
                content = new FrameworkElementFactory(typeof(TextBlock));
                if (binding != null)
                {
                    content.SetBinding(TextBlock.TextProperty, binding);
                }
            }

            content.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            panel.AppendChild(content);

            return new DataTemplate { VisualTree = panel };
        }

        /// <summary>Sets the row's indent and its +/- button for its place in the tree.</summary>
        internal void ShowHierarchy(Thickness indent, bool hasChildren, bool isExpanded)
        {
            settingHierarchy = true;
            try
            {
                SetValue(IndentProperty, indent);
                SetValue(ExpanderVisibilityProperty, hasChildren ? Visibility.Visible : Visibility.Hidden);
                SetValue(IsExpandedProperty, isExpanded);
                SetValue(GlyphProperty, isExpanded ? "-" : "+");
            }
            finally
            {
                settingHierarchy = false;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (Focusable)
            {
                base.OnMouseLeftButtonDown(e);
                return;
            }

            // A ListBoxItem that cannot take focus ignores the click; a row is selected anyway.
            (ItemsControl.ItemsControlFromItemContainer(this) as GridViewRowsList)?.SelectOnPress(this);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            (ItemsControl.ItemsControlFromItemContainer(this) as GridViewRowsList)?.SelectOnRelease(this);
            base.OnMouseLeftButtonUp(e);
        }

        private static Binding ToRow(DependencyProperty property, BindingMode mode) => new Binding
        {
            Path = new PropertyPath(property),
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(GridViewRow), 1),
            Mode = mode
        };

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (GridViewRow)d;
            if (row.settingHierarchy)
            {
                return;
            }

            bool isExpanded = (bool)e.NewValue;
            row.SetValue(GlyphProperty, isExpanded ? "-" : "+");
            var list = ItemsControl.ItemsControlFromItemContainer(row) as GridViewRowsList;
            (list?.Owner as RadTreeListView)?.SetExpanded(list.ItemContainerGenerator.ItemFromContainer(row), isExpanded);
        }
    }

    /// <summary>A cell of a row; the stand-in's cells are WPF GridView cells, so none is made.</summary>
    public class GridViewCell : ContentControl
    {
    }

    public class GridViewScrollViewer : ScrollViewer
    {
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }

    public class RowUnloadedEventArgs : EventArgs
    {
        public RowUnloadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }

    /// <summary>The ListView inside a grid: GridViewRow containers, reported to the grid, and click selection for rows that take no focus.</summary>
    internal sealed class GridViewRowsList : ListView
    {
        private object anchor;
        private object pendingItem;

        public GridViewRowsList(GridViewDataControl owner)
        {
            Owner = owner;
            IsSynchronizedWithCurrentItem = false;
        }

        public GridViewDataControl Owner { get; }

        /// <summary>Selects exactly these items (multiple selection modes).</summary>
        public void Select(IList<object> items)
        {
            SetSelectedItems(items);
        }

        /// <summary>
        /// A press on a row: Single selects it; Multiple toggles it; Extended toggles it with Ctrl,
        /// selects from the last clicked row with Shift, else selects it alone (on release, when it
        /// is one of several selected rows, so that they can be dragged together).
        /// </summary>
        public void SelectOnPress(GridViewRow row)
        {
            object item = ItemContainerGenerator.ItemFromContainer(row);
            pendingItem = null;
            if (item == DependencyProperty.UnsetValue)
            {
                return;
            }

            ModifierKeys modifiers = Keyboard.Modifiers;
            bool control = (modifiers & ModifierKeys.Control) != 0;
            bool shift = (modifiers & ModifierKeys.Shift) != 0;

            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    SelectedItem = item;
                    break;

                case SelectionMode.Multiple:
                    row.IsSelected = !row.IsSelected;
                    break;

                default:
                    int from = anchor == null ? -1 : Items.IndexOf(anchor);
                    int to = Items.IndexOf(item);
                    if (shift && from >= 0 && to >= 0)
                    {
                        var range = new List<object>();
                        if (control)
                        {
                            range.AddRange(SelectedItems.Cast<object>());
                        }

                        for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                        {
                            if (!range.Contains(Items[i]))
                            {
                                range.Add(Items[i]);
                            }
                        }

                        SetSelectedItems(range);
                    }
                    else if (control)
                    {
                        row.IsSelected = !row.IsSelected;
                        anchor = item;
                    }
                    else if (row.IsSelected && SelectedItems.Count > 1)
                    {
                        pendingItem = item;
                        anchor = item;
                    }
                    else
                    {
                        SelectedItem = item;
                        anchor = item;
                    }

                    break;
            }
        }

        /// <summary>A release on the row pressed last: selects it alone if the press left that for the release.</summary>
        public void SelectOnRelease(GridViewRow row)
        {
            object item = ItemContainerGenerator.ItemFromContainer(row);
            if (pendingItem != null && ReferenceEquals(item, pendingItem))
            {
                SelectedItem = item;
            }

            pendingItem = null;
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is GridViewRow;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is GridViewRow row)
            {
                Owner.OnRowPrepared(row, item);
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is GridViewRow row)
            {
                Owner.OnRowCleared(row);
            }

            base.ClearContainerForItemOverride(element, item);
        }
    }

    /// <summary>The shown rows of a tree list, replaced at once with a single reset.</summary>
    internal sealed class GridViewRowCollection : ObservableCollection<object>
    {
        public void ReplaceAll(IEnumerable<object> items)
        {
            CheckReentrancy();
            Items.Clear();
            foreach (object item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
