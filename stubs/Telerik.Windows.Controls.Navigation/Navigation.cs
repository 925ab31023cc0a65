// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Navigation): tree view, context menu
// and menu items. The tree view shows its items as an indented tree of RadTreeViewItem containers
// (expander, header from the ItemTemplate, children when expanded); a click or IsSelected selects
// an item and sets SelectedItem; BeginEdit shows the ItemEditTemplate until Enter or lost focus.
// With IsDragDropEnabled its items are RadDragAndDropManager drag sources and drop targets: an item
// dragged onto another item of the same tree lands before, inside or after it (from where the
// pointer is in the header) and is moved between the ItemsSource lists. Plain WPF bases, no
// drawing logic (no drop line or drag cue is drawn).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Telerik.Windows.Controls.DragDrop;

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

    /// <summary>
    /// A tree of the items of ItemsSource, each shown by a RadTreeViewItem with the ItemTemplate as
    /// its header (a HierarchicalDataTemplate gives each item's children). A click on an item, or
    /// an item's IsSelected, selects it and sets SelectedItem to its data item (the item selected
    /// before is cleared); setting SelectedItem selects that item's container and expands the
    /// parent that holds it. With IsDragDropEnabled each item container is a drag source and a
    /// drop target of the RadDragAndDropManager, and the tree answers the manager for its own
    /// items: a dragged item carries its data item, a drop on another item of the tree sets that
    /// item's DropPosition and is allowed (handlers further up may still refuse), and the drop
    /// moves the data item between the ItemsSource lists.
    /// </summary>
    public class RadTreeView : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadTreeView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty IsDragDropEnabledProperty =
            DependencyProperty.Register("IsDragDropEnabled", typeof(bool), typeof(RadTreeView),
                new PropertyMetadata(false, OnIsDragDropEnabledChanged));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(RadTreeView));

        public static readonly DependencyProperty ItemEditTemplateProperty =
            DependencyProperty.Register("ItemEditTemplate", typeof(DataTemplate), typeof(RadTreeView));

        private RadTreeViewItem selectedContainer;

        private bool updatingSelection;

        public RadTreeView()
        {
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnItemClick), true);
            AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnItemDragQuery));
            AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnItemDropQuery));
            AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(OnItemDropInfo));
        }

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

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            PrepareTreeItem(element as RadTreeViewItem, item);
        }

        /// <summary>Ties an item container at any depth to this tree and selects it when it holds SelectedItem.</summary>
        internal void PrepareTreeItem(RadTreeViewItem container, object item)
        {
            if (container == null)
                return;
            container.ParentTreeView = this;
            container.DataItem = item;
            SetDragDrop(container, IsDragDropEnabled);
            if (SelectedItem != null && Equals(item, SelectedItem))
                container.SetCurrentValue(RadTreeViewItem.IsSelectedProperty, true);
        }

        /// <summary>An item's IsSelected changed: it becomes the selection, or the selection is cleared.</summary>
        internal void OnItemIsSelectedChanged(RadTreeViewItem container, bool isSelected)
        {
            if (updatingSelection)
                return;
            updatingSelection = true;
            try
            {
                if (isSelected)
                {
                    if (selectedContainer != null && selectedContainer != container)
                        selectedContainer.SetCurrentValue(RadTreeViewItem.IsSelectedProperty, false);
                    selectedContainer = container;
                    SetSelection(container.DataItem);
                }
                else if (container == selectedContainer)
                {
                    selectedContainer = null;
                    SetSelection(null);
                }
            }
            finally
            {
                updatingSelection = false;
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((RadTreeView)d).ShowSelectedItem(e.NewValue);

        /// <summary>SelectedItem was set from outside: selects the container of the data item.</summary>
        private void ShowSelectedItem(object item)
        {
            if (updatingSelection)
                return;
            updatingSelection = true;
            try
            {
                RadTreeViewItem container = item == null ? null : FindContainer(this, item);
                if (selectedContainer != null && selectedContainer != container)
                    selectedContainer.SetCurrentValue(RadTreeViewItem.IsSelectedProperty, false);
                selectedContainer = container;
                SelectedItems.Clear();
                if (item != null)
                    SelectedItems.Add(item);
                if (container != null)
                    container.SetCurrentValue(RadTreeViewItem.IsSelectedProperty, true);
                else if (item != null)
                    ExpandParentOf(this, item);
            }
            finally
            {
                updatingSelection = false;
            }
        }

        private void SetSelection(object item)
        {
            SelectedItems.Clear();
            if (item != null)
                SelectedItems.Add(item);
            SetCurrentValue(SelectedItemProperty, item);
        }

        /// <summary>The generated container of the data item, searched through the expanded items.</summary>
        private static RadTreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is RadTreeViewItem found)
                return found;
            foreach (object child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is RadTreeViewItem container)
                {
                    found = FindContainer(container, item);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Expands the shown items down to the one whose children hold the data item, so that its
        /// container is made (and selected when it is prepared).
        /// </summary>
        private static bool ExpandParentOf(ItemsControl parent, object item)
        {
            foreach (object child in parent.Items)
            {
                if (Equals(child, item))
                    return true;
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is RadTreeViewItem container && ExpandParentOf(container, item))
                {
                    container.SetCurrentValue(RadTreeViewItem.IsExpandedProperty, true);
                    return true;
                }
            }
            return false;
        }

        private static void OnIsDragDropEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadTreeView tree = (RadTreeView)d;
            tree.SetDragDropOfContainers(tree, (bool)e.NewValue);
        }

        /// <summary>Makes the generated containers under the parent drag sources and drop targets, or not.</summary>
        private void SetDragDropOfContainers(ItemsControl parent, bool enabled)
        {
            foreach (object child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is RadTreeViewItem container)
                {
                    if (container.ParentTreeView == this)
                        SetDragDrop(container, enabled);
                    SetDragDropOfContainers(container, enabled);
                }
            }
        }

        private static void SetDragDrop(RadTreeViewItem container, bool enabled)
        {
            if (enabled)
            {
                RadDragAndDropManager.SetAllowDrag(container, true);
                RadDragAndDropManager.SetAllowDrop(container, true);
            }
            else
            {
                container.ClearValue(RadDragAndDropManager.AllowDragProperty);
                container.ClearValue(RadDragAndDropManager.AllowDropProperty);
            }
        }

        /// <summary>An item of this tree is about to be dragged: it carries its data item, unless something answered before.</summary>
        private void OnItemDragQuery(object sender, DragDropQueryEventArgs e)
        {
            if (!IsDragDropEnabled || e.QueryResult != null)
                return;
            if (e.Options.Source is RadTreeViewItem source && source.ParentTreeView == this)
            {
                e.Options.Payload = source.DataItem;
                e.QueryResult = true;
            }
        }

        /// <summary>
        /// An item of this tree is dragged over another item of this tree: the destination's
        /// DropPosition is set from the pointer's height in its header (top quarter Before, bottom
        /// quarter After, else Inside) and the drop is allowed, unless the destination is the
        /// dragged item or lies inside it. The event is marked handled; handlers registered for
        /// handled events further up see it afterwards and may still refuse.
        /// </summary>
        private void OnItemDropQuery(object sender, DragDropQueryEventArgs e)
        {
            if (!IsOwnDrag(e.Options, out RadTreeViewItem source, out RadTreeViewItem destination))
                return;
            if (IsSameOrInside(destination, source))
            {
                e.QueryResult = false;
            }
            else
            {
                destination.SetCurrentValue(RadTreeViewItem.DropPositionProperty, destination.GetDropPosition(e.Options.RelativeDragPoint));
                if (e.QueryResult != false)
                    e.QueryResult = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The drop of an item of this tree on another of its items (raised only when the last
        /// query said yes): the dragged data item leaves the list it is in and goes into the
        /// destination's children (Inside, at the end; the destination is expanded) or into the
        /// destination's list before or after it. Lists that are not a modifiable IList are left
        /// as they are.
        /// </summary>
        private void OnItemDropInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Status != DragStatus.DropComplete ||
                !IsOwnDrag(e.Options, out RadTreeViewItem source, out RadTreeViewItem destination) ||
                IsSameOrInside(destination, source))
                return;

            object item = source.DataItem;
            IList sourceList = ItemsSourceList(ItemsControlFromItemContainer(source));
            int sourceIndex = sourceList == null ? -1 : sourceList.IndexOf(item);
            if (sourceIndex < 0)
                return;

            IList targetList;
            int targetIndex;
            DropPosition position = destination.DropPosition;
            if (position == DropPosition.Inside)
            {
                targetList = ItemsSourceList(destination);
                if (targetList == null)
                    return;
                targetIndex = targetList.Count;
            }
            else
            {
                targetList = ItemsSourceList(ItemsControlFromItemContainer(destination));
                targetIndex = targetList == null ? -1 : targetList.IndexOf(destination.DataItem);
                if (targetIndex < 0)
                    return;
                if (position == DropPosition.After)
                    targetIndex++;
            }

            if (ReferenceEquals(sourceList, targetList))
            {
                if (sourceIndex < targetIndex)
                    targetIndex--;
                if (sourceIndex == targetIndex)
                    return;
            }

            sourceList.RemoveAt(sourceIndex);
            targetList.Insert(targetIndex, item);
            if (position == DropPosition.Inside)
                destination.SetCurrentValue(RadTreeViewItem.IsExpandedProperty, true);
            e.Handled = true;
        }

        /// <summary>
        /// Whether the options describe a drag that this tree started (the source is one of its
        /// items carrying its own data item) with one of its items as the destination.
        /// </summary>
        private bool IsOwnDrag(DragDropOptions options, out RadTreeViewItem source, out RadTreeViewItem destination)
        {
            source = options.Source as RadTreeViewItem;
            destination = options.Destination as RadTreeViewItem;
            return IsDragDropEnabled &&
                source != null && source.ParentTreeView == this &&
                destination != null && destination.ParentTreeView == this &&
                source.DataItem != null && Equals(options.Payload, source.DataItem);
        }

        /// <summary>Whether the container is the given item or one of the containers shown under it.</summary>
        private bool IsSameOrInside(RadTreeViewItem container, RadTreeViewItem item)
        {
            ItemsControl element = container;
            while (element != null && element != this)
            {
                if (element == item)
                    return true;
                element = ItemsControlFromItemContainer(element);
            }
            return false;
        }

        /// <summary>The ItemsSource of the tree or of an item, when it is a list that items can be moved in and out of.</summary>
        private static IList ItemsSourceList(ItemsControl parent)
        {
            IList list = parent?.ItemsSource as IList;
            return list == null || list.IsFixedSize || list.IsReadOnly ? null : list;
        }

        /// <summary>
        /// A left click anywhere in an item's header selects that item (also a click that a check
        /// box or text box in the template handled); a click on the expander only expands.
        /// </summary>
        private void OnItemClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && element != this)
            {
                if (element is ToggleButton toggle && toggle.TemplatedParent is RadTreeViewItem)
                    return;
                if (element is RadTreeViewItem item)
                {
                    if (item.ParentTreeView == this)
                    {
                        item.SetCurrentValue(RadTreeViewItem.IsSelectedProperty, true);
                        item.FocusUnlessHeaderHasFocus();
                    }
                    return;
                }
                element = element is Visual || element is Visual3D
                    ? VisualTreeHelper.GetParent(element)
                    : LogicalTreeHelper.GetParent(element);
            }
        }
    }

    /// <summary>
    /// The container of one tree item: an expander (shown when it has children), its header
    /// (highlighted when selected) and, when expanded, its children indented below. BeginEdit shows
    /// the tree's ItemEditTemplate in place of the header until Enter or the editor loses focus,
    /// and writes the edited text to its binding; Escape gives up the edit. DropPosition says where
    /// an item dragged over it would land (set by the tree while the drag is over it).
    /// </summary>
    public class RadTreeViewItem : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadTreeViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(RadTreeViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty DropPositionProperty =
            DependencyProperty.Register("DropPosition", typeof(DropPosition), typeof(RadTreeViewItem),
                new PropertyMetadata(DropPosition.Inside));

        private static readonly ControlTemplate ItemTemplateOfContainer = CreateTemplate();

        private ContentPresenter headerPresenter;

        private FrameworkElement headerBorder;

        private bool isEditing;

        private bool editorHadFocus;

        public RadTreeViewItem()
        {
            Template = ItemTemplateOfContainer;
        }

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

        /// <summary>The tree this item is shown in (set when it is prepared as a container).</summary>
        internal RadTreeView ParentTreeView { get; set; }

        /// <summary>The data item this container shows.</summary>
        internal object DataItem { get; set; }

        /// <summary>
        /// Puts the item's header into edit mode: the tree's ItemEditTemplate (on an editable tree)
        /// is shown with the same data item and its text box gets the focus. False when the tree has
        /// no edit template or is not editable.
        /// </summary>
        public bool BeginEdit()
        {
            RadTreeView tree = ParentTreeView;
            if (tree == null || !tree.IsEditable || tree.ItemEditTemplate == null)
                return false;
            ApplyTemplate();
            if (headerPresenter == null)
                return false;
            if (isEditing)
                return true;
            isEditing = true;
            editorHadFocus = false;
            headerPresenter.ContentTemplate = tree.ItemEditTemplate;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(FocusEditor));
            return true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (headerPresenter != null)
            {
                headerPresenter.PreviewKeyDown -= OnHeaderPreviewKeyDown;
                headerPresenter.IsKeyboardFocusWithinChanged -= OnHeaderFocusWithinChanged;
            }
            headerPresenter = GetTemplateChild("PART_Header") as ContentPresenter;
            headerBorder = GetTemplateChild("PART_HeaderBorder") as FrameworkElement;
            if (headerPresenter != null)
            {
                headerPresenter.PreviewKeyDown += OnHeaderPreviewKeyDown;
                headerPresenter.IsKeyboardFocusWithinChanged += OnHeaderFocusWithinChanged;
            }
        }

        /// <summary>Gives the item the keyboard focus after a click, unless its header's own control took it.</summary>
        internal void FocusUnlessHeaderHasFocus()
        {
            if (headerPresenter == null || !headerPresenter.IsKeyboardFocusWithin)
                Focus();
        }

        /// <summary>
        /// Where an item dropped at the point (relative to this item) lands: the top quarter of the
        /// header is Before, the bottom quarter After, the rest Inside.
        /// </summary>
        internal DropPosition GetDropPosition(Point point)
        {
            if (headerBorder == null || headerBorder.ActualHeight <= 0)
                return DropPosition.Inside;
            double y = TranslatePoint(point, headerBorder).Y;
            double height = headerBorder.ActualHeight;
            if (y < height / 4)
                return DropPosition.Before;
            if (y > height * 3 / 4)
                return DropPosition.After;
            return DropPosition.Inside;
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ParentTreeView?.PrepareTreeItem(element as RadTreeViewItem, item);
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadTreeViewItem item = (RadTreeViewItem)d;
            item.ParentTreeView?.OnItemIsSelectedChanged(item, (bool)e.NewValue);
        }

        private void FocusEditor()
        {
            if (!isEditing)
                return;
            TextBox editor = headerPresenter.ChildrenOfType<TextBox>().FirstOrDefault();
            if (editor != null)
            {
                editor.Focus();
                editor.SelectAll();
            }
        }

        private void OnHeaderPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!isEditing)
                return;
            if (e.Key == Key.Enter)
            {
                EndEdit(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                EndEdit(false);
                e.Handled = true;
            }
        }

        private void OnHeaderFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!isEditing)
                return;
            if ((bool)e.NewValue)
                editorHadFocus = true;
            else if (editorHadFocus)
                EndEdit(true);
        }

        /// <summary>Writes (or, on a cancel, restores) the editor's text and shows the header again.</summary>
        private void EndEdit(bool commit)
        {
            if (!isEditing)
                return;
            isEditing = false;
            bool hadFocus = headerPresenter.IsKeyboardFocusWithin;
            foreach (TextBox editor in headerPresenter.ChildrenOfType<TextBox>().ToList())
            {
                BindingExpression binding = editor.GetBindingExpression(TextBox.TextProperty);
                if (commit)
                    binding?.UpdateSource();
                else
                    binding?.UpdateTarget();
            }
            headerPresenter.ClearValue(ContentPresenter.ContentTemplateProperty);
            if (hadFocus)
                Focus();
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory expander = new FrameworkElementFactory(typeof(ToggleButton), "PART_Expander");
            expander.SetValue(ContentControl.ContentProperty, "+");
            expander.SetValue(WidthProperty, 16.0);
            expander.SetValue(HeightProperty, 16.0);
            expander.SetValue(PaddingProperty, new Thickness(0));
            expander.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            expander.SetValue(FocusableProperty, false);
            expander.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding("IsExpanded") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });

            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Header");
            header.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            header.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(HeaderTemplateProperty));

            FrameworkElementFactory headerBorder = new FrameworkElementFactory(typeof(Border), "PART_HeaderBorder");
            headerBorder.SetValue(Border.PaddingProperty, new Thickness(2, 0, 2, 0));
            // Transparent so that the whole header row, not only its text and image, takes the
            // press that starts a drag and the pointer of a drag over it.
            headerBorder.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            headerBorder.AppendChild(header);

            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            row.AppendChild(expander);
            row.AppendChild(headerBorder);

            FrameworkElementFactory children = new FrameworkElementFactory(typeof(ItemsPresenter), "PART_Items");
            children.SetValue(MarginProperty, new Thickness(16, 0, 0, 0));
            children.SetValue(VisibilityProperty, Visibility.Collapsed);

            FrameworkElementFactory root = new FrameworkElementFactory(typeof(StackPanel));
            root.AppendChild(row);
            root.AppendChild(children);

            ControlTemplate template = new ControlTemplate(typeof(RadTreeViewItem)) { VisualTree = root };

            Trigger expanded = new Trigger { Property = IsExpandedProperty, Value = true };
            expanded.Setters.Add(new Setter(VisibilityProperty, Visibility.Visible, "PART_Items"));
            expanded.Setters.Add(new Setter(ContentControl.ContentProperty, "-", "PART_Expander"));
            template.Triggers.Add(expanded);

            Trigger leaf = new Trigger { Property = HasItemsProperty, Value = false };
            leaf.Setters.Add(new Setter(VisibilityProperty, Visibility.Hidden, "PART_Expander"));
            template.Triggers.Add(leaf);

            Trigger selected = new Trigger { Property = IsSelectedProperty, Value = true };
            selected.Setters.Add(new Setter(Border.BackgroundProperty, SystemColors.HighlightBrush, "PART_HeaderBorder"));
            selected.Setters.Add(new Setter(TextElement.ForegroundProperty, SystemColors.HighlightTextBrush, "PART_HeaderBorder"));
            template.Triggers.Add(selected);

            return template;
        }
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
