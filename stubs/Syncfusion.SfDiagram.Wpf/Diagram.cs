// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfDiagram.Wpf): the diagram control,
// its item views, the graph info with its commands and events, and the event data. The control
// shows its page (a Canvas sized from PageSettings) in a ScrollViewer and, on it, a view made by
// GetNodeForItemOverride for each item of Nodes, showing the item's Content, UnitWidth x UnitHeight
// and centred on OffsetX/OffsetY. A click selects a node (Ctrl adds or removes, a click on the empty
// page clears), a selected node is dragged with the mouse and resized from its bottom-right corner,
// a double click, every change of an item's IsSelected and the end of a move or resize raise the
// graph info's events; the selector from GetSelectorForItemOverride shows above the selection with
// SelectedItems as its DataContext; a right click shows Menu.MenuItems as a context menu; the
// CommandManager's key gestures run their commands. Connectors and groups are not drawn; zoom,
// rulers, grid lines, snapping and the look of the selection stay plain. The control's properties
// bind one way unless a binding asks for two.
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
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Syncfusion.UI.Xaml.Diagram
{
    public delegate void DiagramEventHandler<T>(object sender, T args);

    /// <summary>Data of an event about one diagram item.</summary>
    public class DiagramEventArgs : EventArgs
    {
        public object Item { get; set; }
    }

    /// <summary>Where an added item came from.</summary>
    public enum ItemSource
    {
        Default,
        Stencil,
        ClipBoard,
        Load
    }

    public class ItemAddedEventArgs : DiagramEventArgs
    {
        public ItemSource ItemSource { get; set; }
    }

    public class ItemDeletedEventArgs : DiagramEventArgs
    {
    }

    public class ItemDeletingEventArgs : DiagramPreviewEventArgs
    {
    }

    public class ItemDropEventArgs : EventArgs
    {
        public object Source { get; set; }

        public object Target { get; set; }
    }

    public class SymbolDroppingEventArgs : EventArgs
    {
        public object Source { get; set; }

        public SymbolDropMode SymbolDropMode { get; set; }
    }

    public class DrawTypeEventArgs : EventArgs
    {
        public object DrawItem { get; set; }
    }

    public class DiagramPreviewEventArgs : DiagramEventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Data of a change of an item: the old and new value.</summary>
    public class ChangeEventArgs<T, TA> : DiagramEventArgs
    {
        public T Source { get; set; }

        public TA OldValue { get; set; }

        public TA NewValue { get; set; }
    }

    public class NodeChangedEventArgs
    {
        public NodeChangedInteractionState InteractionState { get; set; }

        public Size Size { get; set; }
    }

    /// <summary>The view port after a scroll or zoom.</summary>
    public class ScrollChanged
    {
        public double CurrentZoom { get; set; }

        public Rect ViewPort { get; set; }
    }

    /// <summary>Parameter of the FitToPage command.</summary>
    public class FitToPageParameter
    {
        public FitToPage FitToPage { get; set; }
    }

    /// <summary>Parameter of the Zoom command.</summary>
    public class ZoomPositionParamenter
    {
        public double ZoomFactor { get; set; }

        public double ZoomTo { get; set; }

        public ZoomCommand ZoomCommand { get; set; }

        public Point? FocusPoint { get; set; }
    }

    /// <summary>The diagram's commands; each may be replaced by the application's own.</summary>
    public interface IGraphCommands
    {
        ICommand AlignLeft { get; set; }
        ICommand AlignCenter { get; set; }
        ICommand AlignRight { get; set; }
        ICommand AlignTop { get; set; }
        ICommand AlignMiddle { get; set; }
        ICommand AlignBottom { get; set; }
        ICommand BringForward { get; set; }
        ICommand BringToFront { get; set; }
        ICommand SendBackward { get; set; }
        ICommand SendToBack { get; set; }
        ICommand Cut { get; set; }
        ICommand Copy { get; set; }
        ICommand Paste { get; set; }
        ICommand Duplicate { get; set; }
        ICommand Delete { get; set; }
        ICommand Undo { get; set; }
        ICommand Redo { get; set; }
        ICommand FitToPage { get; set; }
        ICommand Zoom { get; set; }
    }

    /// <summary>The diagram as seen by its view model: commands and item events.</summary>
    public interface IGraphInfo
    {
        IGraphCommands Commands { get; }

        event DiagramEventHandler<ItemAddedEventArgs> ItemAdded;
        event DiagramEventHandler<ItemDeletedEventArgs> ItemDeleted;
        event DiagramEventHandler<ItemDeletingEventArgs> ItemDeletingEvent;
        event DiagramEventHandler<ItemDropEventArgs> ItemDropEvent;
        event DiagramEventHandler<SymbolDroppingEventArgs> SymbolDroppingEvent;
        event DiagramEventHandler<DrawTypeEventArgs> GetDrawType;
        event DiagramEventHandler<DiagramEventArgs> ItemSelectedEvent;
        event DiagramEventHandler<DiagramEventArgs> ItemUnSelectedEvent;
        event DiagramEventHandler<DiagramEventArgs> ItemDoubleTappedEvent;
        event DiagramEventHandler<ChangeEventArgs<object, ScrollChanged>> ViewPortChangedEvent;
        event DiagramEventHandler<ChangeEventArgs<object, NodeChangedEventArgs>> NodeChangedEvent;
    }

    /// <summary>
    /// Holds the diagram's commands. The stand-in's built-in commands (align, order, clipboard,
    /// undo, zoom, fit) do nothing; the application may set its own.
    /// </summary>
    public class GraphCommands : IGraphCommands
    {
        public ICommand AlignLeft { get; set; } = new InertCommand();
        public ICommand AlignCenter { get; set; } = new InertCommand();
        public ICommand AlignRight { get; set; } = new InertCommand();
        public ICommand AlignTop { get; set; } = new InertCommand();
        public ICommand AlignMiddle { get; set; } = new InertCommand();
        public ICommand AlignBottom { get; set; } = new InertCommand();
        public ICommand BringForward { get; set; } = new InertCommand();
        public ICommand BringToFront { get; set; } = new InertCommand();
        public ICommand SendBackward { get; set; } = new InertCommand();
        public ICommand SendToBack { get; set; } = new InertCommand();
        public ICommand Cut { get; set; } = new InertCommand();
        public ICommand Copy { get; set; } = new InertCommand();
        public ICommand Paste { get; set; } = new InertCommand();
        public ICommand Duplicate { get; set; } = new InertCommand();
        public ICommand Delete { get; set; } = new InertCommand();
        public ICommand Undo { get; set; } = new InertCommand();
        public ICommand Redo { get; set; } = new InertCommand();
        public ICommand FitToPage { get; set; } = new InertCommand();
        public ICommand Zoom { get; set; } = new InertCommand();

        private sealed class InertCommand : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
            }
        }
    }

    /// <summary>The diagram's commands and item events, as handed to its view model.</summary>
    public class GraphInfo : IGraphInfo
    {
        public IGraphCommands Commands { get; } = new GraphCommands();

        public event DiagramEventHandler<ItemAddedEventArgs> ItemAdded;
        public event DiagramEventHandler<ItemDeletedEventArgs> ItemDeleted;
        public event DiagramEventHandler<ItemDeletingEventArgs> ItemDeletingEvent;
        public event DiagramEventHandler<ItemDropEventArgs> ItemDropEvent;
        public event DiagramEventHandler<SymbolDroppingEventArgs> SymbolDroppingEvent;
        public event DiagramEventHandler<DrawTypeEventArgs> GetDrawType;
        public event DiagramEventHandler<DiagramEventArgs> ItemSelectedEvent;
        public event DiagramEventHandler<DiagramEventArgs> ItemUnSelectedEvent;
        public event DiagramEventHandler<DiagramEventArgs> ItemDoubleTappedEvent;
        public event DiagramEventHandler<ChangeEventArgs<object, ScrollChanged>> ViewPortChangedEvent;
        public event DiagramEventHandler<ChangeEventArgs<object, NodeChangedEventArgs>> NodeChangedEvent;

        internal void RaiseItemSelected(object sender, object item) =>
            ItemSelectedEvent?.Invoke(sender, new DiagramEventArgs { Item = item });

        internal void RaiseItemUnSelected(object sender, object item) =>
            ItemUnSelectedEvent?.Invoke(sender, new DiagramEventArgs { Item = item });

        internal void RaiseItemDoubleTapped(object sender, object item) =>
            ItemDoubleTappedEvent?.Invoke(sender, new DiagramEventArgs { Item = item });

        internal void RaiseNodeChanged(object sender, ChangeEventArgs<object, NodeChangedEventArgs> args) =>
            NodeChangedEvent?.Invoke(sender, args);
    }

    /// <summary>Everything a diagram shows, as a bindable view model.</summary>
    public class DiagramViewModel : DiagramNotifier
    {
        private object nodes, connectors, groups, selectedItems, info;
        private SnapSettings snapSettings;
        private PageSettings pageSettings;
        private ScrollSettings scrollSettings;
        private Ruler horizontalRuler, verticalRuler;
        private GraphConstraints constraints = GraphConstraints.Default;
        private Tool tool = Tool.Default;
        private DrawingTool drawingTool;
        private ConnectorType defaultConnectorType;
        private PortVisibility portVisibility = PortVisibility.Visible;
        private object menu;

        public object Nodes { get => nodes; set => Set(ref nodes, value); }
        public object Connectors { get => connectors; set => Set(ref connectors, value); }
        public object Groups { get => groups; set => Set(ref groups, value); }
        public object SelectedItems { get => selectedItems; set => Set(ref selectedItems, value); }
        public SnapSettings SnapSettings { get => snapSettings; set => Set(ref snapSettings, value); }
        public PageSettings PageSettings { get => pageSettings; set => Set(ref pageSettings, value); }
        public ScrollSettings ScrollSettings { get => scrollSettings; set => Set(ref scrollSettings, value); }
        public Ruler HorizontalRuler { get => horizontalRuler; set => Set(ref horizontalRuler, value); }
        public Ruler VerticalRuler { get => verticalRuler; set => Set(ref verticalRuler, value); }
        public GraphConstraints Constraints { get => constraints; set => Set(ref constraints, value); }
        public Tool Tool { get => tool; set => Set(ref tool, value); }
        public DrawingTool DrawingTool { get => drawingTool; set => Set(ref drawingTool, value); }
        public ConnectorType DefaultConnectorType { get => defaultConnectorType; set => Set(ref defaultConnectorType, value); }
        public PortVisibility PortVisibility { get => portVisibility; set => Set(ref portVisibility, value); }
        public object Menu { get => menu; set => Set(ref menu, value); }

        /// <summary>The diagram showing this view model, as IGraphInfo; set by the diagram.</summary>
        public object Info { get => info; set => Set(ref info, value); }
    }

    /// <summary>The measuring rule along one edge of the diagram.</summary>
    public class Ruler : Control
    {
        public Orientation Orientation { get; set; }
    }

    /// <summary>
    /// The view of a node: shows its Content (and, for a node whose item has a Geometry as Shape,
    /// that shape as a plain outline) and, while selected, a plain outline with a resize grip at the
    /// bottom-right corner when the node is Resizable. The diagram keeps its properties in step with
    /// the node's item.
    /// </summary>
    public class Node : ContentControl, INode
    {
        internal const string ResizerPart = "PART_Resizer";
        private const string OutlinePart = "PART_Outline";
        private const string ShapePart = "PART_Shape";

        private static readonly ControlTemplate NodeTemplate = CreateTemplate();

        private NodeConstraints constraints = NodeConstraints.Default;
        private bool isSelected;
        private Geometry shapeGeometry;

        public Node()
        {
            // Transparent rather than none: a press anywhere on the node reaches it even where its
            // content does not take the mouse (the project turns that off while a screen is edited).
            Background = Brushes.Transparent;
            Template = NodeTemplate;
        }

        public object Annotations { get; set; }

        public NodeConstraints Constraints
        {
            get => constraints;
            set
            {
                constraints = value;
                UpdateParts();
            }
        }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double UnitWidth { get; set; }

        public double UnitHeight { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                UpdateParts();
            }
        }

        /// <summary>The item's Shape when it is a Geometry, drawn under the content.</summary>
        internal Geometry ShapeGeometry
        {
            get => shapeGeometry;
            set
            {
                shapeGeometry = value;
                UpdateParts();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateParts();
        }

        /// <summary>Whether the element is this node's resize grip (a template part has no Name of its own).</summary>
        internal bool IsResizer(DependencyObject element) => ReferenceEquals(GetTemplateChild(ResizerPart), element);

        private void UpdateParts()
        {
            if (GetTemplateChild(OutlinePart) is UIElement outline)
                outline.Visibility = isSelected ? Visibility.Visible : Visibility.Collapsed;
            if (GetTemplateChild(ResizerPart) is UIElement resizer)
                resizer.Visibility = isSelected && (constraints & NodeConstraints.Resizable) != 0 ? Visibility.Visible : Visibility.Collapsed;
            if (GetTemplateChild(ShapePart) is Path shape)
                shape.Data = shapeGeometry;
        }

        /// <summary>A grid holding the shape, the content, the selection outline and the resize grip.</summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory root = new FrameworkElementFactory(typeof(Grid));
            root.SetValue(Panel.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));

            FrameworkElementFactory shape = new FrameworkElementFactory(typeof(Path), ShapePart);
            shape.SetValue(Shape.StretchProperty, Stretch.Fill);
            shape.SetValue(Shape.StrokeProperty, SystemColors.WindowTextBrush);
            shape.SetValue(Shape.StrokeThicknessProperty, 1.0);
            shape.SetValue(IsHitTestVisibleProperty, false);
            root.AppendChild(shape);

            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            content.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(ContentTemplateProperty));
            root.AppendChild(content);

            FrameworkElementFactory outline = new FrameworkElementFactory(typeof(Border), OutlinePart);
            outline.SetValue(Border.BorderBrushProperty, SystemColors.HighlightBrush);
            outline.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            outline.SetValue(IsHitTestVisibleProperty, false);
            outline.SetValue(VisibilityProperty, Visibility.Collapsed);
            root.AppendChild(outline);

            FrameworkElementFactory resizer = new FrameworkElementFactory(typeof(Rectangle), ResizerPart);
            resizer.SetValue(WidthProperty, 8.0);
            resizer.SetValue(HeightProperty, 8.0);
            resizer.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            resizer.SetValue(VerticalAlignmentProperty, VerticalAlignment.Bottom);
            resizer.SetValue(Shape.FillProperty, SystemColors.HighlightBrush);
            resizer.SetValue(CursorProperty, Cursors.SizeNWSE);
            resizer.SetValue(VisibilityProperty, Visibility.Collapsed);
            root.AppendChild(resizer);

            return new ControlTemplate(typeof(Node)) { VisualTree = root };
        }
    }

    /// <summary>The view of a connector.</summary>
    public class Connector : Control, IConnector
    {
        public bool IsSelected { get; set; }
    }

    /// <summary>The view of a group.</summary>
    public class Group : Node, IGroup
    {
    }

    /// <summary>
    /// The view of the selection: the diagram shows it above the selected nodes with SelectedItems
    /// as its DataContext; it draws what its style's template holds.
    /// </summary>
    public class Selector : Control
    {
    }

    /// <summary>The page the diagram's items lie on.</summary>
    public class DiagramPage : Canvas
    {
    }

    /// <summary>An entry of the diagram's context menu.</summary>
    public class DiagramMenuItem
    {
        public object Content { get; set; }

        public object Icon { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }

    /// <summary>The diagram's context menu.</summary>
    public class DiagramMenu
    {
        public ObservableCollection<DiagramMenuItem> MenuItems { get; set; } = new ObservableCollection<DiagramMenuItem>();
    }

    /// <summary>A key and modifiers that run a command.</summary>
    public class Gesture
    {
        public Key Key { get; set; }

        public ModifierKeys KeyModifiers { get; set; }

        public KeyStates KeyState { get; set; }
    }

    public interface IGestureCommand
    {
        Gesture Gesture { get; set; }

        ICommand Command { get; set; }
    }

    /// <summary>
    /// The keyboard commands of a diagram: the diagram fills Commands with its gestures (Ctrl+C, X,
    /// V, D, Z, Y and Delete) and runs the matching command on a key press.
    /// </summary>
    public class DiagramCommandManager
    {
        /// <summary>The element the keyboard commands act for.</summary>
        public object View { get; set; }

        public IList<IGestureCommand> Commands { get; } = new List<IGestureCommand>();
    }

    /// <summary>
    /// The diagram control: shows its Page in a ScrollViewer and a view of each item of Nodes on it,
    /// lets the user select, move and resize the nodes, shows the selector and the context menu and
    /// runs the key gestures. Items come from the bound collections; the overridable methods make
    /// the view of each item and the items the user draws.
    /// </summary>
    public class SfDiagram : Control
    {
        public static readonly DependencyProperty NodesProperty = Register("Nodes", typeof(object), null, OnNodesChanged);
        public static readonly DependencyProperty ConnectorsProperty = Register("Connectors", typeof(object), null, OnConnectorsChanged);
        public static readonly DependencyProperty GroupsProperty = Register("Groups", typeof(object), null, OnGroupsChanged);
        public static readonly DependencyProperty SelectedItemsProperty = Register("SelectedItems", typeof(object), null, OnSelectedItemsChanged);
        public static readonly DependencyProperty HorizontalRulerProperty = Register("HorizontalRuler", typeof(Ruler), null);
        public static readonly DependencyProperty VerticalRulerProperty = Register("VerticalRuler", typeof(Ruler), null);
        public static readonly DependencyProperty PortVisibilityProperty = Register("PortVisibility", typeof(PortVisibility), PortVisibility.Visible);
        public static readonly DependencyProperty ToolProperty = Register("Tool", typeof(Tool), Tool.Default);
        public static readonly DependencyProperty DrawingToolProperty = Register("DrawingTool", typeof(DrawingTool), DrawingTool.Node);
        public static readonly DependencyProperty DefaultConnectorTypeProperty = Register("DefaultConnectorType", typeof(ConnectorType), ConnectorType.Straight);
        public static readonly DependencyProperty PageSettingsProperty = Register("PageSettings", typeof(PageSettings), null, OnPageSettingsChanged);
        public static readonly DependencyProperty SnapSettingsProperty = Register("SnapSettings", typeof(SnapSettings), null);
        public static readonly DependencyProperty ConstraintsProperty = Register("Constraints", typeof(GraphConstraints), GraphConstraints.Default);
        public static readonly DependencyProperty MenuProperty = Register("Menu", typeof(DiagramMenu), null);

        private const string ScrollViewerPart = "PART_ScrollViewer";
        private const double MinimumNodeSize = 10;
        private const double SelectorGap = 2;

        private readonly GraphInfo graphInfo = new GraphInfo();
        private readonly Dictionary<object, Node> nodeViews = new Dictionary<object, Node>(ReferenceComparer.Instance);
        private readonly HashSet<object> selection = new HashSet<object>(ReferenceComparer.Instance);
        private readonly ItemsWatcher nodesWatcher;
        private readonly ItemsWatcher connectorsWatcher;
        private readonly ItemsWatcher groupsWatcher;
        private readonly List<DraggedNode> draggedNodes = new List<DraggedNode>();
        private ScrollViewer scrollViewer;
        private Selector selector;
        private Interaction interaction;
        private Point pressPoint;
        private bool pointerMoved;

        public SfDiagram()
        {
            Template = CreateTemplate();
            nodesWatcher = new ItemsWatcher(OnNodeAdded, OnNodeRemoved, OnNodePropertyChanged);
            connectorsWatcher = new ItemsWatcher(OnItemAdded, OnItemRemoved, OnItemPropertyChanged);
            groupsWatcher = new ItemsWatcher(OnItemAdded, OnItemRemoved, OnItemPropertyChanged);

            Page.MouseLeftButtonDown += OnPageLeftButtonDown;
            Page.MouseMove += OnPageMouseMove;
            Page.MouseLeftButtonUp += OnPageLeftButtonUp;
            Page.LostMouseCapture += OnPageLostMouseCapture;
            Page.MouseRightButtonUp += OnPageRightButtonUp;
            UpdatePage();

            // The gestures start with the diagram's own commands; the application rebinds them.
            IGraphCommands commands = graphInfo.Commands;
            AddGesture(Key.C, ModifierKeys.Control, commands.Copy);
            AddGesture(Key.X, ModifierKeys.Control, commands.Cut);
            AddGesture(Key.V, ModifierKeys.Control, commands.Paste);
            AddGesture(Key.D, ModifierKeys.Control, commands.Duplicate);
            AddGesture(Key.Z, ModifierKeys.Control, commands.Undo);
            AddGesture(Key.Y, ModifierKeys.Control, commands.Redo);
            AddGesture(Key.Delete, ModifierKeys.None, commands.Delete);

            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is DiagramViewModel viewModel)
                    viewModel.Info = Info;
            };
        }

        private enum Interaction
        {
            None,
            Move,
            Resize
        }

        public DiagramPage Page { get; } = new DiagramPage();

        /// <summary>The diagram's commands and events; given to a DiagramViewModel set as DataContext.</summary>
        public IGraphInfo Info => graphInfo;

        public DiagramCommandManager CommandManager { get; } = new DiagramCommandManager();

        /// <summary>The types the diagram may meet when it serializes its items.</summary>
        public Func<List<Type>> KnownTypes { get; set; }

        public object Nodes { get => GetValue(NodesProperty); set => SetValue(NodesProperty, value); }
        public object Connectors { get => GetValue(ConnectorsProperty); set => SetValue(ConnectorsProperty, value); }
        public object Groups { get => GetValue(GroupsProperty); set => SetValue(GroupsProperty, value); }
        public object SelectedItems { get => GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public Ruler HorizontalRuler { get => (Ruler)GetValue(HorizontalRulerProperty); set => SetValue(HorizontalRulerProperty, value); }
        public Ruler VerticalRuler { get => (Ruler)GetValue(VerticalRulerProperty); set => SetValue(VerticalRulerProperty, value); }
        public PortVisibility PortVisibility { get => (PortVisibility)GetValue(PortVisibilityProperty); set => SetValue(PortVisibilityProperty, value); }
        public Tool Tool { get => (Tool)GetValue(ToolProperty); set => SetValue(ToolProperty, value); }
        public DrawingTool DrawingTool { get => (DrawingTool)GetValue(DrawingToolProperty); set => SetValue(DrawingToolProperty, value); }
        public ConnectorType DefaultConnectorType { get => (ConnectorType)GetValue(DefaultConnectorTypeProperty); set => SetValue(DefaultConnectorTypeProperty, value); }
        public PageSettings PageSettings { get => (PageSettings)GetValue(PageSettingsProperty); set => SetValue(PageSettingsProperty, value); }
        public SnapSettings SnapSettings { get => (SnapSettings)GetValue(SnapSettingsProperty); set => SetValue(SnapSettingsProperty, value); }
        public GraphConstraints Constraints { get => (GraphConstraints)GetValue(ConstraintsProperty); set => SetValue(ConstraintsProperty, value); }
        public DiagramMenu Menu { get => (DiagramMenu)GetValue(MenuProperty); set => SetValue(MenuProperty, value); }

        /// <summary>Puts the Page into the template's ScrollViewer; the page is at least as large as the view.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (scrollViewer != null && ReferenceEquals(scrollViewer.Content, Page))
                scrollViewer.Content = null;
            BindingOperations.ClearBinding(Page, MinWidthProperty);
            BindingOperations.ClearBinding(Page, MinHeightProperty);

            scrollViewer = GetTemplateChild(ScrollViewerPart) as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.Content = Page;
                Page.SetBinding(MinWidthProperty, new Binding("ViewportWidth") { Source = scrollViewer });
                Page.SetBinding(MinHeightProperty, new Binding("ViewportHeight") { Source = scrollViewer });
            }
        }

        protected virtual Node GetNodeForItemOverride(object item) => new Node();

        protected virtual Connector GetConnectorForItemOverride(object item) => new Connector();

        protected virtual Group GetGroupForItemOverride(object item) => new Group();

        protected virtual Selector GetSelectorForItemOverride(object item) => new Selector();

        protected virtual object GetNewNode(Type desiredType) => new NodeViewModel();

        protected virtual object GetNewConnector(Type desiredType) => new ConnectorViewModel();

        protected virtual object GetNewGroup(Type desiredType) => new GroupViewModel();

        /// <summary>
        /// Runs the command of the gesture that matches the key and the modifiers held, unless the
        /// key was typed into a text box.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || IsInTextInput(e.OriginalSource as DependencyObject))
                return;

            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            ModifierKeys modifiers = Keyboard.Modifiers;
            foreach (IGestureCommand gestureCommand in CommandManager.Commands.ToList())
            {
                Gesture gesture = gestureCommand?.Gesture;
                if (gesture == null || gesture.Key != key || gesture.KeyModifiers != modifiers)
                    continue;
                ICommand command = gestureCommand.Command;
                if (command != null && command.CanExecute(null))
                    command.Execute(null);
                e.Handled = true;
                return;
            }
        }

        #region Nodes on the page

        private static void OnNodesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SfDiagram)d).nodesWatcher.Watch(e.NewValue);

        private static void OnConnectorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SfDiagram)d).connectorsWatcher.Watch(e.NewValue);

        private static void OnGroupsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SfDiagram)d).groupsWatcher.Watch(e.NewValue);

        private static void OnPageSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SfDiagram)d).UpdatePage();

        /// <summary>Makes the item's view, shows the item's content in it and puts it on the page.</summary>
        private void OnNodeAdded(object item)
        {
            Node view = GetNodeForItemOverride(item) ?? new Node();
            nodeViews[item] = view;
            view.DataContext = item;
            view.SetBinding(ContentControl.ContentProperty, new Binding("Content"));
            view.SetBinding(ContentControl.ContentTemplateProperty, new Binding("ContentTemplate"));
            if (item is INode node)
            {
                view.Annotations = node.Annotations;
                view.Constraints = node.Constraints;
            }
            if (item is NodeViewModel viewModel)
            {
                view.ShapeGeometry = viewModel.Shape as Geometry;
                Panel.SetZIndex(view, viewModel.ZIndex);
            }
            view.SizeChanged += OnNodeViewSizeChanged;
            Page.Children.Add(view);
            PlaceNode(item, view);
            OnItemAdded(item);
        }

        /// <summary>
        /// Takes the item's view off the page and lets go of the item's content, so that the same
        /// content can be shown by another view.
        /// </summary>
        private void OnNodeRemoved(object item)
        {
            if (nodeViews.TryGetValue(item, out Node view))
            {
                nodeViews.Remove(item);
                if (draggedNodes.Any(dragged => ReferenceEquals(dragged.Item, item)))
                    EndInteraction(false);
                view.SizeChanged -= OnNodeViewSizeChanged;
                Page.Children.Remove(view);
                BindingOperations.ClearBinding(view, ContentControl.ContentProperty);
                BindingOperations.ClearBinding(view, ContentControl.ContentTemplateProperty);
                view.ClearValue(ContentControl.ContentProperty);
                view.ClearValue(ContentControl.ContentTemplateProperty);
                view.DataContext = null;
                view.IsSelected = false;
                UpdatePage();
            }
            OnItemRemoved(item);
        }

        private void OnNodePropertyChanged(object item, string propertyName)
        {
            if (nodeViews.TryGetValue(item, out Node view))
            {
                bool all = string.IsNullOrEmpty(propertyName);
                if (all || propertyName == "OffsetX" || propertyName == "OffsetY" || propertyName == "UnitWidth" || propertyName == "UnitHeight")
                    PlaceNode(item, view);
                if ((all || propertyName == "Constraints") && item is INode node)
                    view.Constraints = node.Constraints;
                if ((all || propertyName == "Annotations") && item is INode annotated)
                    view.Annotations = annotated.Annotations;
                if ((all || propertyName == "Shape") && item is NodeViewModel shaped)
                    view.ShapeGeometry = shaped.Shape as Geometry;
                if ((all || propertyName == "ZIndex") && item is NodeViewModel ordered)
                    Panel.SetZIndex(view, ordered.ZIndex);
            }
            OnItemPropertyChanged(item, propertyName);
        }

        private void OnNodeViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Node view = (Node)sender;
            if (view.DataContext != null && nodeViews.TryGetValue(view.DataContext, out Node shown) && ReferenceEquals(shown, view))
                PlaceNode(view.DataContext, view);
        }

        /// <summary>
        /// Sizes the view UnitWidth x UnitHeight (its own size where they are unset) and centres it
        /// on OffsetX/OffsetY.
        /// </summary>
        private void PlaceNode(object item, Node view)
        {
            if (!(item is INode node))
                return;
            view.OffsetX = node.OffsetX;
            view.OffsetY = node.OffsetY;
            view.UnitWidth = node.UnitWidth;
            view.UnitHeight = node.UnitHeight;
            view.Width = IsLength(node.UnitWidth) ? node.UnitWidth : double.NaN;
            view.Height = IsLength(node.UnitHeight) ? node.UnitHeight : double.NaN;
            double width = IsLength(node.UnitWidth) ? node.UnitWidth : view.ActualWidth;
            double height = IsLength(node.UnitHeight) ? node.UnitHeight : view.ActualHeight;
            Canvas.SetLeft(view, Finite(node.OffsetX) - width / 2);
            Canvas.SetTop(view, Finite(node.OffsetY) - height / 2);
            UpdatePage();
            if (selection.Contains(item))
                UpdateSelector();
        }

        /// <summary>The page takes the size of PageSettings, or more where nodes lie beyond it.</summary>
        private void UpdatePage()
        {
            PageSettings settings = PageSettings;
            double width = settings != null ? Finite(settings.PageWidth) : 0;
            double height = settings != null ? Finite(settings.PageHeight) : 0;
            foreach (Node view in nodeViews.Values)
            {
                Rect bounds = BoundsOf(view);
                width = Math.Max(width, bounds.Right);
                height = Math.Max(height, bounds.Bottom);
            }
            Page.Width = width > 0 ? width : double.NaN;
            Page.Height = height > 0 ? height : double.NaN;
            // A background makes the whole page take clicks and drops.
            Brush background = settings?.PageBackground ?? Brushes.Transparent;
            if (!Equals(Page.Background, background))
                Page.Background = background;
        }

        #endregion

        #region Selection

        private void OnItemAdded(object item)
        {
            if (IsItemSelected(item))
                SyncSelection(item);
        }

        /// <summary>An item that leaves the diagram leaves the selection with it.</summary>
        private void OnItemRemoved(object item)
        {
            if (selection.Remove(item))
            {
                graphInfo.RaiseItemUnSelected(this, item);
                UpdateSelector();
            }
        }

        private void OnItemPropertyChanged(object item, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || propertyName == "IsSelected")
                SyncSelection(item);
        }

        /// <summary>
        /// Follows the item's IsSelected, whoever set it: shows it on the item's view and raises
        /// ItemSelectedEvent or ItemUnSelectedEvent.
        /// </summary>
        private void SyncSelection(object item)
        {
            bool selected = IsItemSelected(item);
            if (selected == selection.Contains(item))
                return;
            if (selected)
                selection.Add(item);
            else
                selection.Remove(item);
            if (nodeViews.TryGetValue(item, out Node view))
                view.IsSelected = selected;
            if (selected)
                graphInfo.RaiseItemSelected(this, item);
            else
                graphInfo.RaiseItemUnSelected(this, item);
            UpdateSelector();
        }

        private static bool IsItemSelected(object item) => item is ISelectable selectable && selectable.IsSelected;

        private static void SetItemSelected(object item, bool selected)
        {
            if (item is ISelectable selectable && selectable.IsSelected != selected)
                selectable.IsSelected = selected;
        }

        /// <summary>Unselects every selected item but the one given.</summary>
        private void ClearSelection(object keep)
        {
            foreach (object item in selection.ToList())
            {
                if (!ReferenceEquals(item, keep))
                    SetItemSelected(item, false);
            }
        }

        private static NodeConstraints ConstraintsOf(object item) =>
            item is INode node ? node.Constraints : NodeConstraints.Default;

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SfDiagram)d).ShowSelector(e.NewValue);

        /// <summary>Puts the selector for the selected items on the page, with them as its DataContext.</summary>
        private void ShowSelector(object selectedItems)
        {
            Selector newSelector = selectedItems != null ? GetSelectorForItemOverride(selectedItems) : null;
            if (!ReferenceEquals(newSelector, selector))
            {
                if (selector != null)
                {
                    selector.SizeChanged -= OnSelectorSizeChanged;
                    Page.Children.Remove(selector);
                }
                selector = newSelector;
                if (selector != null)
                {
                    if (VisualTreeHelper.GetParent(selector) is Panel oldPanel)
                        oldPanel.Children.Remove(selector);
                    Panel.SetZIndex(selector, int.MaxValue);
                    selector.SizeChanged += OnSelectorSizeChanged;
                    Page.Children.Add(selector);
                }
            }
            if (selector != null)
                selector.DataContext = selectedItems;
            UpdateSelector();
        }

        private void OnSelectorSizeChanged(object sender, SizeChangedEventArgs e) => UpdateSelector();

        /// <summary>
        /// Shows the selector just above the selected nodes (below them at the top of the page);
        /// hides it while no node is selected.
        /// </summary>
        private void UpdateSelector()
        {
            if (selector == null)
                return;
            Rect bounds = Rect.Empty;
            foreach (object item in selection)
            {
                if (nodeViews.TryGetValue(item, out Node view))
                    bounds.Union(BoundsOf(view));
            }
            if (bounds.IsEmpty)
            {
                selector.Visibility = Visibility.Collapsed;
                return;
            }
            selector.Visibility = Visibility.Visible;
            selector.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double top = bounds.Top - selector.DesiredSize.Height - SelectorGap;
            if (top < 0)
                top = bounds.Bottom + SelectorGap;
            Canvas.SetLeft(selector, Math.Max(0, bounds.Left));
            Canvas.SetTop(selector, top);
        }

        #endregion

        #region Mouse

        /// <summary>
        /// A press on a node selects it (Ctrl adds it or takes it out), and starts moving the
        /// selected nodes, or resizing the node when pressed on its grip; a double press raises
        /// ItemDoubleTappedEvent; a press on the empty page clears the selection. A press on a
        /// node's content that is a control taking the mouse (the project turns that on in run
        /// mode and for text being typed) is left to that control.
        /// </summary>
        private void OnPageLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (interaction != Interaction.None)
                return;
            Node view = HitNode(e.OriginalSource as DependencyObject, out bool onResizer, out bool onSelector, out bool toContent);
            if (onSelector || toContent)
                return;
            bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (view == null)
            {
                if (!control)
                    ClearSelection(null);
                Focus();
                return;
            }

            object item = view.DataContext;
            e.Handled = true;
            if (e.ClickCount >= 2)
            {
                graphInfo.RaiseItemDoubleTapped(this, item);
                return;
            }

            NodeConstraints constraints = ConstraintsOf(item);
            if ((constraints & NodeConstraints.Selectable) != 0)
            {
                bool selected = IsItemSelected(item);
                if (control)
                {
                    SetItemSelected(item, !selected);
                }
                else if (!selected)
                {
                    ClearSelection(item);
                    SetItemSelected(item, true);
                }
            }
            Focus();

            if (!IsItemSelected(item) || !nodeViews.ContainsKey(item))
                return;
            if (onResizer && (constraints & NodeConstraints.Resizable) != 0 && item is INode resized)
            {
                draggedNodes.Clear();
                draggedNodes.Add(new DraggedNode(item, resized));
                BeginInteraction(Interaction.Resize, e);
            }
            else if ((constraints & NodeConstraints.Draggable) != 0)
            {
                draggedNodes.Clear();
                foreach (object selected in selection)
                {
                    if (nodeViews.ContainsKey(selected) && selected is INode moved && (ConstraintsOf(selected) & NodeConstraints.Draggable) != 0)
                        draggedNodes.Add(new DraggedNode(selected, moved));
                }
                if (draggedNodes.Count > 0)
                    BeginInteraction(Interaction.Move, e);
            }
        }

        private void BeginInteraction(Interaction kind, MouseButtonEventArgs e)
        {
            interaction = kind;
            pressPoint = e.GetPosition(Page);
            pointerMoved = false;
            if (!Page.CaptureMouse())
            {
                interaction = Interaction.None;
                draggedNodes.Clear();
            }
        }

        /// <summary>Moves the dragged nodes, or resizes the node, with the mouse; the top-left corner stays while resizing.</summary>
        private void OnPageMouseMove(object sender, MouseEventArgs e)
        {
            if (interaction == Interaction.None)
                return;
            Vector delta = e.GetPosition(Page) - pressPoint;
            if (!pointerMoved && Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            pointerMoved = true;

            if (interaction == Interaction.Move)
            {
                // No node leaves the page on the left or at the top.
                double dx = delta.X, dy = delta.Y;
                foreach (DraggedNode dragged in draggedNodes)
                {
                    dx = Math.Max(dx, dragged.Width / 2 - dragged.OffsetX);
                    dy = Math.Max(dy, dragged.Height / 2 - dragged.OffsetY);
                }
                foreach (DraggedNode dragged in draggedNodes)
                {
                    dragged.Node.OffsetX = dragged.OffsetX + dx;
                    dragged.Node.OffsetY = dragged.OffsetY + dy;
                }
            }
            else if (draggedNodes.Count == 1)
            {
                DraggedNode dragged = draggedNodes[0];
                double width = Math.Max(MinimumNodeSize, dragged.Width + delta.X);
                double height = Math.Max(MinimumNodeSize, dragged.Height + delta.Y);
                double left = dragged.OffsetX - dragged.Width / 2;
                double top = dragged.OffsetY - dragged.Height / 2;
                dragged.Node.UnitWidth = width;
                dragged.Node.UnitHeight = height;
                dragged.Node.OffsetX = left + width / 2;
                dragged.Node.OffsetY = top + height / 2;
            }
        }

        private void OnPageLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (interaction != Interaction.None)
            {
                e.Handled = true;
                EndInteraction(true);
            }
            else if (Page.IsMouseCaptured)
            {
                Page.ReleaseMouseCapture();
            }
        }

        private void OnPageLostMouseCapture(object sender, MouseEventArgs e)
        {
            // A child that lets go of the mouse reports it here too; only the page's own capture counts.
            if (ReferenceEquals(e.OriginalSource, Page))
                EndInteraction(true);
        }

        /// <summary>
        /// Ends a move or resize; when the nodes moved or changed size, raises NodeChangedEvent for
        /// each (Dragged, or SizeChanged with the new size).
        /// </summary>
        private void EndInteraction(bool report)
        {
            Interaction ended = interaction;
            if (ended == Interaction.None)
                return;
            interaction = Interaction.None;
            List<DraggedNode> changed = draggedNodes.ToList();
            draggedNodes.Clear();
            if (Page.IsMouseCaptured)
                Page.ReleaseMouseCapture();
            if (!report || !pointerMoved)
                return;

            NodeChangedInteractionState state = ended == Interaction.Resize ? NodeChangedInteractionState.SizeChanged : NodeChangedInteractionState.Dragged;
            foreach (DraggedNode dragged in changed)
            {
                graphInfo.RaiseNodeChanged(this, new ChangeEventArgs<object, NodeChangedEventArgs>
                {
                    Item = dragged.Item,
                    Source = dragged.Item,
                    OldValue = new NodeChangedEventArgs { InteractionState = state, Size = new Size(dragged.Width, dragged.Height) },
                    NewValue = new NodeChangedEventArgs { InteractionState = state, Size = new Size(Finite(dragged.Node.UnitWidth), Finite(dragged.Node.UnitHeight)) }
                });
            }
        }

        /// <summary>
        /// A right click shows Menu.MenuItems as a context menu; on a node that is not selected it
        /// first selects that node alone.
        /// </summary>
        private void OnPageRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (interaction != Interaction.None)
                return;
            Node view = HitNode(e.OriginalSource as DependencyObject, out bool onResizer, out bool onSelector, out bool toContent);
            if (onSelector || toContent)
                return;
            if (view != null)
            {
                object item = view.DataContext;
                if ((ConstraintsOf(item) & NodeConstraints.Selectable) != 0 && !IsItemSelected(item))
                {
                    ClearSelection(item);
                    SetItemSelected(item, true);
                }
            }
            Focus();

            DiagramMenu menu = Menu;
            if (menu?.MenuItems == null || menu.MenuItems.Count == 0)
                return;
            ContextMenu contextMenu = new ContextMenu
            {
                PlacementTarget = Page,
                Placement = PlacementMode.MousePoint
            };
            foreach (DiagramMenuItem entry in menu.MenuItems)
            {
                if (entry == null)
                    continue;
                contextMenu.Items.Add(new MenuItem
                {
                    Header = entry.Content,
                    Icon = IconOf(entry.Icon),
                    Command = entry.Command,
                    CommandParameter = entry.CommandParameter
                });
            }
            contextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// Finds the node view a press landed on, and whether it landed on the node's resize grip,
        /// on the selector, or on the node's content that is a control taking the mouse itself.
        /// </summary>
        private Node HitNode(DependencyObject source, out bool onResizer, out bool onSelector, out bool toContent)
        {
            onResizer = false;
            onSelector = false;
            toContent = false;
            ContentPresenter presenter = null;
            for (DependencyObject current = source; current != null && !ReferenceEquals(current, Page); current = ParentOf(current))
            {
                if (selector != null && ReferenceEquals(current, selector))
                {
                    onSelector = true;
                    return null;
                }
                if (current is Node view && view.DataContext != null
                    && nodeViews.TryGetValue(view.DataContext, out Node shown) && ReferenceEquals(shown, view))
                {
                    toContent = presenter != null && ReferenceEquals(presenter.TemplatedParent, view)
                        && view.Content is Control content && content.IsHitTestVisible;
                    return view;
                }
                if (current is FrameworkElement element && element.TemplatedParent is Node owner && owner.IsResizer(element))
                    onResizer = true;
                if (current is ContentPresenter contentPresenter && contentPresenter.TemplatedParent is Node)
                    presenter = contentPresenter;
            }
            return null;
        }

        #endregion

        #region Helpers

        private void AddGesture(Key key, ModifierKeys modifiers, ICommand command)
        {
            CommandManager.Commands.Add(new GestureCommand
            {
                Gesture = new Gesture { Key = key, KeyModifiers = modifiers, KeyState = KeyStates.Down },
                Command = command
            });
        }

        private static bool IsInTextInput(DependencyObject source)
        {
            for (DependencyObject current = source; current != null; current = ParentOf(current))
            {
                if (current is TextBoxBase || current is PasswordBox)
                    return true;
                if (current is SfDiagram)
                    return false;
            }
            return false;
        }

        private static DependencyObject ParentOf(DependencyObject current)
        {
            if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(current);
                if (parent != null)
                    return parent;
            }
            return LogicalTreeHelper.GetParent(current);
        }

        /// <summary>The menu entry's icon: an image, or the image at a URI given as text.</summary>
        private static object IconOf(object icon)
        {
            ImageSource source = icon as ImageSource;
            if (source == null && (icon is string || icon is Uri))
            {
                try
                {
                    source = new BitmapImage(icon as Uri ?? new Uri((string)icon, UriKind.RelativeOrAbsolute));
                }
                catch (Exception)
                {
                    source = null;
                }
            }
            return source != null ? new Image { Source = source, Width = 16, Height = 16 } : null;
        }

        private static Rect BoundsOf(Node view)
        {
            double left = Finite(Canvas.GetLeft(view));
            double top = Finite(Canvas.GetTop(view));
            double width = IsLength(view.Width) ? view.Width : view.ActualWidth;
            double height = IsLength(view.Height) ? view.Height : view.ActualHeight;
            return new Rect(left, top, width, height);
        }

        private static bool IsLength(double value) => !double.IsNaN(value) && !double.IsInfinity(value) && value > 0;

        private static double Finite(double value) => double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;

        /// <summary>A ScrollViewer named for OnApplyTemplate; the page goes in as its content.</summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory scroll = new FrameworkElementFactory(typeof(ScrollViewer), ScrollViewerPart);
            scroll.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scroll.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scroll.SetValue(FocusableProperty, false);
            return new ControlTemplate(typeof(SfDiagram)) { VisualTree = scroll };
        }

        private static DependencyProperty Register(string name, Type type, object defaultValue, PropertyChangedCallback changed = null) =>
            DependencyProperty.Register(name, type, typeof(SfDiagram),
                new FrameworkPropertyMetadata(defaultValue, changed));

        #endregion

        /// <summary>A node being moved or resized, with its place and size when the press began.</summary>
        private sealed class DraggedNode
        {
            public DraggedNode(object item, INode node)
            {
                Item = item;
                Node = node;
                OffsetX = Finite(node.OffsetX);
                OffsetY = Finite(node.OffsetY);
                Width = Finite(node.UnitWidth);
                Height = Finite(node.UnitHeight);
            }

            public object Item { get; }

            public INode Node { get; }

            public double OffsetX { get; }

            public double OffsetY { get; }

            public double Width { get; }

            public double Height { get; }
        }

        private sealed class GestureCommand : IGestureCommand
        {
            public Gesture Gesture { get; set; }

            public ICommand Command { get; set; }
        }

        /// <summary>Compares items by reference, as the diagram tells its items apart.</summary>
        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }

        /// <summary>
        /// Follows one of the diagram's item collections: reports the items that come and go (as
        /// it adds, removes, replaces or resets) and the property changes of the items in it.
        /// </summary>
        private sealed class ItemsWatcher
        {
            private readonly Action<object> added;
            private readonly Action<object> removed;
            private readonly Action<object, string> changed;
            private readonly List<object> items = new List<object>();
            private readonly HashSet<object> known = new HashSet<object>(ReferenceComparer.Instance);
            private object collection;
            private bool syncing;
            private bool pending;

            public ItemsWatcher(Action<object> added, Action<object> removed, Action<object, string> changed)
            {
                this.added = added;
                this.removed = removed;
                this.changed = changed;
            }

            public void Watch(object newCollection)
            {
                if (collection is INotifyCollectionChanged oldNotifier)
                    oldNotifier.CollectionChanged -= OnCollectionChanged;
                collection = newCollection;
                if (collection is INotifyCollectionChanged newNotifier)
                    newNotifier.CollectionChanged += OnCollectionChanged;
                Sync();
            }

            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Sync();

            private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (known.Contains(sender))
                    changed(sender, e.PropertyName);
            }

            /// <summary>
            /// Compares the collection with the items known: the ones gone are reported first, so
            /// that their content is free before the new ones show it. A change made while the
            /// reports run is compared once they are done.
            /// </summary>
            private void Sync()
            {
                if (syncing)
                {
                    pending = true;
                    return;
                }
                syncing = true;
                try
                {
                    do
                    {
                        pending = false;
                        List<object> now = new List<object>();
                        HashSet<object> nowSet = new HashSet<object>(ReferenceComparer.Instance);
                        if (collection is IEnumerable enumerable)
                        {
                            foreach (object item in enumerable)
                            {
                                if (item != null && nowSet.Add(item))
                                    now.Add(item);
                            }
                        }
                        foreach (object item in items.ToList())
                        {
                            if (nowSet.Contains(item))
                                continue;
                            items.Remove(item);
                            known.Remove(item);
                            if (item is INotifyPropertyChanged notifier)
                                notifier.PropertyChanged -= OnItemPropertyChanged;
                            removed(item);
                        }
                        foreach (object item in now)
                        {
                            if (known.Contains(item))
                                continue;
                            items.Add(item);
                            known.Add(item);
                            if (item is INotifyPropertyChanged notifier)
                                notifier.PropertyChanged += OnItemPropertyChanged;
                            added(item);
                        }
                    }
                    while (pending);
                }
                finally
                {
                    syncing = false;
                }
            }
        }
    }
}
