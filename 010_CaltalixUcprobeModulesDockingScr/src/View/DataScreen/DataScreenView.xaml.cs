/*
 * Hosts a data screen built around a diagram control. The diagram's nodes, groups, connectors,
 * selection, rulers and tools are bound to a DataScreenViewModel through the DataContext. The
 * constructor creates the diagram in code and places it in the mainCtn container. On the first
 * Loaded event, the view runs the view model's FirstLoad command, binds page and snap settings,
 * restyles the selector, and points the diagram's keyboard gestures and context menu at the view
 * model's commands. A string payload dropped on the control becomes a request to the view model to
 * create a node at the drop point. Clicking the zoom text opens a modal zoom-and-pan window on the
 * same view model.
 */
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.WE;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.DataScreen;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.DataScreen
{
    /// <summary>
    /// Interaction logic for DataScreenView.xaml
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("HEADER : {ViewModelReference.ScreenHeader}")]
    public partial class DataScreenView : UserControl
    {
        // id for event aggregator registration
        private const string EventAggregatorRequesterId = "DataScreen";

        #region Constructor Destructor
        public DataScreenView()
        {
            // InitializeComponent must run before Init, because InitMainDiagram writes into
            // mainCtn, which the XAML creates.
            this.InitializeComponent();
            this.Init();
        }
        #endregion Constructor Destructor

        #region Public Properties

        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// Typed view of DataContext. It returns null whenever the DataContext is not a
        /// DataScreenViewModel, and setting it replaces the object that every binding of the
        /// diagram resolves against.
        /// </summary>
        public DataScreenViewModel ViewModelReference
        {
            get { return this.DataContext as DataScreenViewModel; }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Set by InitMainDiagram to the diagram it creates; the Loaded, Unloaded and drop code all
        /// reach the diagram through this property.
        /// </summary>
        public Diagram MainDiagram { get; set; }

        #endregion Public Properties

        #region Init

        private void Init()
        {
            this.InitMainDiagram();
            this.InitDragAndDropProperties();
        }

        private void InitMainDiagram()
        {
            // The bindings below have no Source, so they resolve against the DataContext the
            // diagram inherits once it becomes the content of mainCtn, which is the view model.
            Diagram mainDiagram = new Diagram();
            Telerik.Windows.Controls.DragDrop.RadDragAndDropManager.SetAllowDrop(mainDiagram, true);

            // Tool and DefaultConnectorType are two-way, so changes made in the diagram flow back
            // to the view model; the other bindings use each property's default mode.
            mainDiagram.SetBinding(SfDiagram.ToolProperty, new Binding("Tool") { Mode = BindingMode.TwoWay });

            mainDiagram.SetBinding(SfDiagram.DrawingToolProperty, new Binding("DrawingTool"));

            mainDiagram.SetBinding(SfDiagram.DefaultConnectorTypeProperty, new Binding("DefaultConnectorType") { Mode = BindingMode.TwoWay });

            mainDiagram.SetBinding(SfDiagram.NodesProperty, new Binding("NodeCollection"));

            mainDiagram.SetBinding(SfDiagram.GroupsProperty, new Binding("GroupCollection"));

            mainDiagram.SetBinding(SfDiagram.ConnectorsProperty, new Binding("ConnectorCollection"));

            mainDiagram.SetBinding(SfDiagram.SelectedItemsProperty, new Binding("SelectedItems"));

            mainDiagram.SetBinding(SfDiagram.HorizontalRulerProperty, new Binding("HorizontalRuler"));

            mainDiagram.SetBinding(SfDiagram.VerticalRulerProperty, new Binding("VerticalRuler"));

            mainDiagram.SetBinding(SfDiagram.PortVisibilityProperty, new Binding("PortVisibility"));

            // Removing each handler before adding it keeps at most one subscription even if this
            // setup runs again on the same diagram.
            mainDiagram.Loaded -= this.MainDiagram_Loaded;
            mainDiagram.Loaded += this.MainDiagram_Loaded;
            mainDiagram.Unloaded -= MainDiagram_Unloaded;
            mainDiagram.Unloaded += MainDiagram_Unloaded;
            this.mainCtn.Content = mainDiagram;
            this.MainDiagram = mainDiagram;
        }

        void MainDiagram_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the diagram's KnownTypes each time it leaves the visual tree, reaching the
            // diagram through MainDiagram rather than through sender.
            MainDiagram.KnownTypes = null;
        }
        #endregion Init

        #region Private Methods
        #region Loaded

        private void MainDiagram_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the control is re-inserted into the visual tree. The
            // ViewLoaded flag, set at the end, limits this setup to the first load of each
            // diagram.
            if (!MainDiagram.ViewLoaded)
            {
                // Adds the MinZoomPercent and RestrictPageDragging flags with a bitwise OR,
                // keeping any constraints that were already set.
                MainDiagram.Constraints = MainDiagram.Constraints | GraphConstraints.MinZoomPercent;
                MainDiagram.Constraints = MainDiagram.Constraints | GraphConstraints.RestrictPageDragging;
                MainDiagram.CommandManager.View = this;
                // FirstLoad executes before the page and snap settings are bound, so those two-way
                // bindings attach only afterwards. The menu and keyboard setup that follow take
                // their commands from ViewModelReference, so the DataContext must already be a
                // DataScreenViewModel when Loaded fires.
                ViewModelReference.FirstLoad.Execute(null);
                MainDiagram.SetBinding(SfDiagram.PageSettingsProperty, new Binding("PageSettings") { Mode = BindingMode.TwoWay });
                MainDiagram.SetBinding(SfDiagram.SnapSettingsProperty, new Binding("SnapSettings") { Mode = BindingMode.TwoWay });
                Change_SelectorStyle();
                SetKeyboardFunctions();
                SetContextMenu();
                MainDiagram.ViewLoaded = true;
            }
        }

        /// <summary>
        /// Change contextmenu 
        /// </summary>
        private void SetContextMenu()
        {
            // Creates the menu only when it is absent and clears existing items, so a repeated
            // call rebuilds the same eleven entries instead of appending duplicates.
            if(MainDiagram.Menu == null)
                MainDiagram.Menu = new DiagramMenu();

            if(MainDiagram.Menu.MenuItems != null)
                MainDiagram.Menu.MenuItems.Clear();

            // Each entry pairs a label, an icon from the infrastructure assembly's
            // Resources/Diagram folder given as a pack URI, and the matching view model command
            // that runs when the entry is chosen.
            DiagramMenuItem cut = new DiagramMenuItem() { Content = "Cut", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Cut.png", Command = ViewModelReference.Cut};
            MainDiagram.Menu.MenuItems.Add(cut);

            DiagramMenuItem copy = new DiagramMenuItem() { Content = "Copy", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Copy.png", Command = ViewModelReference.Copy };
            MainDiagram.Menu.MenuItems.Add(copy);

            DiagramMenuItem paste = new DiagramMenuItem() { Content = "Paste", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Paste.png", Command = ViewModelReference.Paste };
            MainDiagram.Menu.MenuItems.Add(paste);

            DiagramMenuItem selectAll = new DiagramMenuItem() { Content = "Select All", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Select-all.png", Command = ViewModelReference.SelectAll };
            MainDiagram.Menu.MenuItems.Add(selectAll);

            DiagramMenuItem delete = new DiagramMenuItem() { Content = "Delete", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Controls_RemoveImage.png", Command = ViewModelReference.Delete };
            MainDiagram.Menu.MenuItems.Add(delete);

            DiagramMenuItem bringToFront = new DiagramMenuItem() { Content = "Bring to Front", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/BringToFront.png", Command = ViewModelReference.BringToFront };
            MainDiagram.Menu.MenuItems.Add(bringToFront);

            DiagramMenuItem bringForward = new DiagramMenuItem() { Content = "Bring Forward", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/BringForward.png", Command = ViewModelReference.BringForward };
            MainDiagram.Menu.MenuItems.Add(bringForward);

            DiagramMenuItem sendBackward= new DiagramMenuItem() { Content = "Send to Back", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/SendToBack.png", Command = ViewModelReference.SendToBack };
            MainDiagram.Menu.MenuItems.Add(sendBackward);

            DiagramMenuItem sendToBack= new DiagramMenuItem() { Content = "Send Backward", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/SendBackward.png", Command = ViewModelReference.SendBackward };
            MainDiagram.Menu.MenuItems.Add(sendToBack);

            DiagramMenuItem group = new DiagramMenuItem() { Content = "Group", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/Group.png", Command = ViewModelReference.Group };
            MainDiagram.Menu.MenuItems.Add(group);

            DiagramMenuItem unGroup = new DiagramMenuItem() { Content = "Ungroup", Icon = "pack://application:,,,/Caltalix.Ucprobe.Infrastructure;component/Resources/Diagram/UnGroup.png", Command = ViewModelReference.UnGroup };
            MainDiagram.Menu.MenuItems.Add(unGroup);
        }

        private void Change_SelectorStyle()
        {
            // Looks up CustomSelector in the application resources. If no resource by that name is
            // a Style, the as-cast yields null and the selector gets no style.
            this.MainDiagram.SFSelector.Style = Application.Current.Resources["CustomSelector"] as Style;
        }

        private void SetKeyboardFunctions()
        {
            // Walks the diagram's gesture commands and swaps the command behind selected key
            // combinations for the view model's own command. Gestures not matched below keep their
            // default command.
            if (MainDiagram.CommandManager != null)
            {
                if (this.MainDiagram.CommandManager.Commands != null)
                {
                    foreach (IGestureCommand command in MainDiagram.CommandManager.Commands)
                    {
                        var gesture = command.Gesture;
                        // Only key-down gestures whose modifier is exactly Control match here.
                        // Ctrl+Shift+Z, for example, carries Control and Shift, so it is left
                        // alone.
                        if (gesture.KeyState == KeyStates.Down && gesture.KeyModifiers == ModifierKeys.Control)
                        {
                            switch (gesture.Key)
                            {
                                case Key.C:
                                    {
                                        this.Set_CopyCommand(command);
                                        break;
                                    }
                                case Key.X:
                                    {
                                        this.Set_CutCommand(command);
                                        break;
                                    }
                                case Key.V:
                                    {
                                        this.Set_PasteCommand(command);
                                        break;
                                    }
                                case Key.D:
                                    {
                                        this.Set_DuplicateCommand(command);
                                        break;
                                    }
                                case Key.Z:
                                    {
                                        this.Set_UndoCommand(command);
                                        break;
                                    }
                                case Key.Y:
                                    {
                                        this.Set_RedoCommand(command);
                                        break;
                                    }
                            }
                        }
                        else if (gesture.KeyState == KeyStates.Down && gesture.KeyModifiers == ModifierKeys.None)
                        {
                            // Key-down gestures with no modifier: only plain Delete is rerouted.
                            switch (gesture.Key)
                            {
                                case Key.Delete:
                                    {
                                        this.Set_DeleteCommand(command);
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }

        private void Set_CopyCommand(IGestureCommand command)
        {
            command.Command = this.ViewModelReference.Copy;
        }

        private void Set_CutCommand(IGestureCommand command)
        {
            command.Command = this.ViewModelReference.Cut;
        }

        private void Set_PasteCommand(IGestureCommand command)
        {
            command.Command = this.ViewModelReference.Paste;
        }

        private void Set_DuplicateCommand(IGestureCommand command)
        {
            command.Command = this.ViewModelReference.DuplicateCommand;
        }

        private void Set_UndoCommand(IGestureCommand command)
        {
            // Stores the diagram's own undo command on the view model before replacing it, so that
            // command stays reachable after Ctrl+Z points at the view model's Undo.
            this.ViewModelReference.Native_UndoCommand = command.Command;
            command.Command = this.ViewModelReference.Undo;
        }

        private void Set_RedoCommand(IGestureCommand command)
        {
            // Same swap as undo: the original redo command is kept on the view model before Ctrl+Y
            // is pointed at Redo.
            this.ViewModelReference.Native_RedoCommand = command.Command;
            command.Command = this.ViewModelReference.Redo;
        }

        private void Set_DeleteCommand(IGestureCommand command)
        {
            command.Command = this.ViewModelReference.Delete;
        }
        #endregion Loaded

        #region DragAndDrop

        private void InitDragAndDropProperties()
        {
            // Handlers added on this control receive the drag-and-drop manager's routed drop
            // events raised inside it, including on the diagram, which InitMainDiagram marks as
            // allowing drops.
            this.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDropQuery));
            this.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDropInfo));
        }

        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            // Acts only when the drop has completed and the payload is a string; every other
            // status of the same event is ignored.
            if (e.Options.Status == DragStatus.DropComplete && e.Options.Payload is string)
            {
                Point point = this.CalculateDroppedPoint(e);
                var payload = e.Options.Payload.ToString();
                if (!string.IsNullOrEmpty(payload))
                {
                    // The payload must split into exactly two comma-separated parts: the node id,
                    // then a boolean. For "7,true", nodeId is "7" and hasChild is true. A second
                    // part that does not parse leaves hasChild false. A payload such as "7" or
                    // "7,true,x" is ignored.
                    var payloadSplitted = payload.Split(',');
                    if (payloadSplitted.Length == 2)
                    {
                        var nodeId = payloadSplitted[0];
                        bool hasChild;
                        bool.TryParse(payloadSplitted[1], out hasChild);
                        if (this.ViewModelReference != null)
                        {
                            // Asks the view model to build the node at the drop point in page
                            // coordinates, passing the NONE ribbon tool, an empty string, a null
                            // argument and the ONLOADING persistence operation.
                            this.ViewModelReference.RequestToCustomDiagramNode(point, nodeId, hasChild, Definitions.DrawingRibbonTool.NONE, string.Empty, null, Definitions.PersistanceOperation.ONLOADING);
                        }
                    }
                }
            }
        }

        private Point CalculateDroppedPoint(DragDropEventArgs e)
        {
            // Reads the current mouse position rather than data from e and translates it from this
            // control's coordinates into those of the diagram's Page. A drop at the page's
            // top-left corner therefore yields about (0, 0), whatever the layout offset.
            return this.TranslatePoint(Mouse.GetPosition(this), this.MainDiagram.Page);
        }

        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            // Rejects drags of tree view items whose DataContext is a Node. Any other tree item,
            // and any source that is not a tree view item, is accepted.
            RadTreeViewItem draggedTreeviewitem = e.Options.Source as RadTreeViewItem;
            if (draggedTreeviewitem != null)
            {
                if (draggedTreeviewitem.DataContext is Caltalix.Ucprobe.Infrastructure.Model.WE.Node)
                {
                    e.QueryResult = false;
                }
                else
                {
                    e.QueryResult = true;
                }
            }
            else
            {
                e.QueryResult = true;
            }
        }
        #endregion DragAndDrop
        #endregion Private Methods

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the zoom-and-pan window modally on the same view model and makes the main
            // window its owner. ShowDialog blocks this handler until the window closes.
            ZoomPanWindow zoompanwindow = new ZoomPanWindow();
            zoompanwindow.DataContext = this.ViewModelReference;
            zoompanwindow.Owner = Definitions.MainWindow;
            zoompanwindow.ShowDialog();
        }
    }
}
