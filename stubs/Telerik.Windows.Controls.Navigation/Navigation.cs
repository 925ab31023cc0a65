// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Navigation): tree view, context menu
// and menu items. Plain WPF bases, no drawing logic.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>Where a dragged tree item lands relative to the item under the pointer.</summary>
    public enum DropPosition
    {
        Before,
        Inside,
        After
    }

    /// <summary>The states of a tile view item.</summary>
    public enum TileViewItemState
    {
        Restored,
        Maximized,
        Minimized
    }

    public class RadTreeView : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadTreeView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDragDropEnabledProperty =
            DependencyProperty.Register("IsDragDropEnabled", typeof(bool), typeof(RadTreeView));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(RadTreeView));

        public static readonly DependencyProperty ItemEditTemplateProperty =
            DependencyProperty.Register("ItemEditTemplate", typeof(DataTemplate), typeof(RadTreeView));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public bool IsDragDropEnabled
        {
            get => (bool)GetValue(IsDragDropEnabledProperty);
            set => SetValue(IsDragDropEnabledProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        /// <summary>The template of an item's header while it is edited.</summary>
        public DataTemplate ItemEditTemplate
        {
            get => (DataTemplate)GetValue(ItemEditTemplateProperty);
            set => SetValue(ItemEditTemplateProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;
    }

    public class RadTreeViewItem : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadTreeViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(RadTreeViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty DropPositionProperty =
            DependencyProperty.Register("DropPosition", typeof(DropPosition), typeof(RadTreeViewItem),
                new PropertyMetadata(DropPosition.Inside));

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public DropPosition DropPosition
        {
            get => (DropPosition)GetValue(DropPositionProperty);
            set => SetValue(DropPositionProperty, value);
        }

        /// <summary>Puts the item's header into edit mode; the stand-in has no editor, so it reports false.</summary>
        public bool BeginEdit() => false;

        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;
    }

    public class RadMenuItem : MenuItem
    {
    }

    /// <summary>
    /// A context menu attached to an element through RadContextMenu.ContextMenu; raises ItemClick
    /// for the RadMenuItem clicked.
    /// </summary>
    public class RadContextMenu : ContextMenu
    {
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
                new PropertyMetadata(null, OnContextMenuChanged));

        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent(
            "ItemClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadContextMenu));

        private DependencyObject clickedElement;

        public RadContextMenu()
        {
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(
                (s, e) => RaiseEvent(new RadRoutedEventArgs(ItemClickEvent, e.OriginalSource))));
        }

        public event RoutedEventHandler ItemClick
        {
            add => AddHandler(ItemClickEvent, value);
            remove => RemoveHandler(ItemClickEvent, value);
        }

        public static RadContextMenu GetContextMenu(DependencyObject element) =>
            (RadContextMenu)element.GetValue(ContextMenuProperty);

        public static void SetContextMenu(DependencyObject element, RadContextMenu value) =>
            element.SetValue(ContextMenuProperty, value);

        /// <summary>The nearest element of type T at the point clicked to open the menu.</summary>
        public T GetClickedElement<T>() where T : DependencyObject
        {
            DependencyObject element = clickedElement;
            while (element != null && !(element is T))
                element = VisualTreeHelper.GetParent(element);
            return (T)element;
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            UIElement target = PlacementTarget;
            clickedElement = target?.InputHitTest(Mouse.GetPosition(target)) as DependencyObject;
            base.OnOpened(e);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
                element.ContextMenu = (ContextMenu)e.NewValue;
        }
    }
}

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>The cue shown beside the pointer while tree view items are dragged.</summary>
    public class TreeViewDragCue : ItemsControl
    {
        public static readonly DependencyProperty DragActionContentProperty =
            DependencyProperty.Register("DragActionContent", typeof(object), typeof(TreeViewDragCue));

        public static readonly DependencyProperty IsDropPossibleProperty =
            DependencyProperty.Register("IsDropPossible", typeof(bool), typeof(TreeViewDragCue));

        public object DragActionContent
        {
            get => GetValue(DragActionContentProperty);
            set => SetValue(DragActionContentProperty, value);
        }

        public bool IsDropPossible
        {
            get => (bool)GetValue(IsDropPossibleProperty);
            set => SetValue(IsDropPossibleProperty, value);
        }
    }
}
