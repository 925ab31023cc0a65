// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfDiagram.Wpf): the diagram control,
// its item views, the graph info with its commands and events, and the event data. The control
// lists nothing on screen and raises no events by itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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
    /// Holds the diagram's commands. The stand-in lays nothing out, so its built-in commands do
    /// nothing; the application may set its own.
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

    /// <summary>The view of a node.</summary>
    public class Node : ContentControl, INode
    {
        public object Annotations { get; set; }

        public NodeConstraints Constraints { get; set; } = NodeConstraints.Default;

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double UnitWidth { get; set; }

        public double UnitHeight { get; set; }

        public bool IsSelected { get; set; }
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

    /// <summary>The view of the selection.</summary>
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

    /// <summary>The keyboard commands of a diagram.</summary>
    public class DiagramCommandManager
    {
        /// <summary>The element the keyboard commands act for.</summary>
        public object View { get; set; }

        public IList<IGestureCommand> Commands { get; } = new List<IGestureCommand>();
    }

    /// <summary>
    /// The diagram control. Items come from the bound collections; the overridable methods make
    /// the view of each item and the items the user draws.
    /// </summary>
    public class SfDiagram : Control
    {
        public static readonly DependencyProperty NodesProperty = Register("Nodes", typeof(object), null);
        public static readonly DependencyProperty ConnectorsProperty = Register("Connectors", typeof(object), null);
        public static readonly DependencyProperty GroupsProperty = Register("Groups", typeof(object), null);
        public static readonly DependencyProperty SelectedItemsProperty = Register("SelectedItems", typeof(object), null);
        public static readonly DependencyProperty HorizontalRulerProperty = Register("HorizontalRuler", typeof(Ruler), null);
        public static readonly DependencyProperty VerticalRulerProperty = Register("VerticalRuler", typeof(Ruler), null);
        public static readonly DependencyProperty PortVisibilityProperty = Register("PortVisibility", typeof(PortVisibility), PortVisibility.Visible);
        public static readonly DependencyProperty ToolProperty = Register("Tool", typeof(Tool), Tool.Default);
        public static readonly DependencyProperty DrawingToolProperty = Register("DrawingTool", typeof(DrawingTool), DrawingTool.Node);
        public static readonly DependencyProperty DefaultConnectorTypeProperty = Register("DefaultConnectorType", typeof(ConnectorType), ConnectorType.Straight);
        public static readonly DependencyProperty PageSettingsProperty = Register("PageSettings", typeof(PageSettings), null);
        public static readonly DependencyProperty SnapSettingsProperty = Register("SnapSettings", typeof(SnapSettings), null);
        public static readonly DependencyProperty ConstraintsProperty = Register("Constraints", typeof(GraphConstraints), GraphConstraints.Default);
        public static readonly DependencyProperty MenuProperty = Register("Menu", typeof(DiagramMenu), null);

        public SfDiagram()
        {
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is DiagramViewModel viewModel)
                    viewModel.Info = Info;
            };
        }

        public DiagramPage Page { get; } = new DiagramPage();

        /// <summary>The diagram's commands and events; given to a DiagramViewModel set as DataContext.</summary>
        public IGraphInfo Info { get; } = new GraphInfo();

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

        protected virtual Node GetNodeForItemOverride(object item) => new Node();

        protected virtual Connector GetConnectorForItemOverride(object item) => new Connector();

        protected virtual Group GetGroupForItemOverride(object item) => new Group();

        protected virtual Selector GetSelectorForItemOverride(object item) => new Selector();

        protected virtual object GetNewNode(Type desiredType) => new NodeViewModel();

        protected virtual object GetNewConnector(Type desiredType) => new ConnectorViewModel();

        protected virtual object GetNewGroup(Type desiredType) => new GroupViewModel();

        private static DependencyProperty Register(string name, Type type, object defaultValue) =>
            DependencyProperty.Register(name, type, typeof(SfDiagram),
                new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    }
}
