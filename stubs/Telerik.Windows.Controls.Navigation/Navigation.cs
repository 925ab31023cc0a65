// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Navigation): tree view, context menu
// and menu items. The tree view shows its items as an indented tree of RadTreeViewItem containers
// (expander, header from the ItemTemplate, children when expanded); a click or IsSelected selects
// an item and sets SelectedItem; BeginEdit shows the ItemEditTemplate until Enter or lost focus.
// The tree does not move items by drag and drop itself. Plain WPF bases, no drawing logic.
using System;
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
    /// parent that holds it.
    /// </summary>
    public class RadTreeView : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadTreeView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty IsDragDropEnabledProperty =
            DependencyProperty.Register("IsDragDropEnabled", typeof(bool), typeof(RadTreeView));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(RadTreeView));

        public static readonly DependencyProperty ItemEditTemplateProperty =
            DependencyProperty.Register("ItemEditTemplate", typeof(DataTemplate), typeof(RadTreeView));

        private RadTreeViewItem selectedContainer;

        private bool updatingSelection;

        public RadTreeView()
        {
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnItemClick), true);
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
    /// and writes the edited text to its binding; Escape gives up the edit.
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
