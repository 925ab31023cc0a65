// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.GridView): the grid, the tree list
// and their columns. Plain WPF bases, no drawing, filtering or sorting logic.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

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

    public class GridViewColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(GridViewColumn));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridViewLength), typeof(GridViewColumn),
                new PropertyMetadata(GridViewLength.Auto));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(GridViewColumn));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true));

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

        /// <summary>The width the column takes on screen; the stand-in lays nothing out, so a pixel width or 0.</summary>
        public double ActualWidth => Width.IsAbsolute ? Width.Value : 0.0;
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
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

        public bool Cancel { get; set; }
    }

    /// <summary>Base of RadGridView and RadTreeListView: items, selection, columns and filters.</summary>
    public abstract class GridViewDataControl : MultiSelector
    {
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(GridViewDataControl));

        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register("ShowGroupPanel", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(GridViewDataControl),
                new PropertyMetadata(SelectionMode.Single, (d, e) => ((GridViewDataControl)d).CanSelectMultipleItems = (SelectionMode)e.NewValue != SelectionMode.Single));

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

        public event EventHandler<GridViewSortingEventArgs> Sorting;

        public event EventHandler<ColumnWidthChangedEventArgs> ColumnWidthChanged;

        public event EventHandler<ColumnWidthChangingEventArgs> ColumnWidthChanging;

        /// <summary>Ends the edit of the current row, keeping the values entered; the stand-in edits nothing, so it reports true.</summary>
        public bool CommitEdit() => true;

        /// <summary>Brings the row of the item into view.</summary>
        public void ScrollIntoView(object dataItem)
        {
            (ItemContainerGenerator.ContainerFromItem(dataItem) as FrameworkElement)?.BringIntoView();
        }
    }

    public class RadGridView : GridViewDataControl
    {
        /// <summary>Raised once the rows are loaded; the stand-in loads no rows, so never raises it.</summary>
        public event EventHandler DataLoaded;

        public bool CanUserFreezeColumns { get; set; } = true;

        public bool CanUserReorderColumns { get; set; } = true;
    }

    /// <summary>The child level of a tree list: ItemsSource names each row's collection of child rows.</summary>
    public class TreeListViewTableDefinition : DependencyObject
    {
        public Binding ItemsSource { get; set; }
    }

    public class RadTreeListView : GridViewDataControl
    {
        public Collection<TreeListViewTableDefinition> ChildTableDefinitions { get; } = new Collection<TreeListViewTableDefinition>();

        /// <summary>Expands every hierarchy level; the stand-in shows no hierarchy.</summary>
        public void ExpandAllHierarchyItems()
        {
        }

        /// <summary>Collapses every hierarchy level; the stand-in shows no hierarchy.</summary>
        public void CollapseAllHierarchyItems()
        {
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRowItem : Control
    {
        public object Item => DataContext;
    }

    public class GridViewRow : GridViewRowItem
    {
    }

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
}
