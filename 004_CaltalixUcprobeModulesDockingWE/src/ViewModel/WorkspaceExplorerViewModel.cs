/*
 * Keeps a tree of workspace nodes for the explorer pane and turns user commands into changes to
 * that tree and to the model behind it. Root entries in Nodes are projects, which hold data nodes
 * and screens in their SubNodes. Screens themselves are created by WorkspaceExplorerModel and
 * attached through AddScreen. Every command's enabled state is worked out from SelectedNode and
 * the model's Can* checks. Each change to the tree ends with NotifyWorkspaceChanged, which sends a
 * message through the event aggregator. The tree can also be written out as XML through
 * GetXmlStructure.
 */
namespace Caltalix.Ucprobe.Modules.Docking.WE.ViewModel
{
    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Practices.Prism.Commands;
    using static Infrastructure.Model.AppServices.Modules.WorkspaceExplorerServices;
    using Infrastructure.Model.Common.Interfaces;
    using Infrastructure.Model.WE;
    using Infrastructure.Model.WE.Interfaces;
    using System.Collections.ObjectModel;
    using Infrastructure.Model.RequestDispatcher.Commands.General;
    using Infrastructure.Resources.Language;
    using Infrastructure.View;
    using static Infrastructure.Model.Definitions;
    using Common;
    using Model;
    using System.Xml.Linq;
    using View;
    using System.Linq;
    using ViewModelBase = Infrastructure.ViewModel.ViewModelBase;
    using Resource = Infrastructure.Resources.Language.Infrastructure;
    

    /// <summary>
    /// Defines the logic for the WorkspaceExplorer.
    /// </summary>
    public class WorkspaceExplorerViewModel :
        ViewModelBase,
        INotifyWorkspaceChanged
    {
        #region Constants
        
        /// <summary>
        /// Requester id put on every workspace-changed message this view model sends.
        /// </summary>
        private const string EventAggregatorRequesterId = "WorkspaceExplorerViewModel1";
        
        #endregion

        #region Fields

        /// <summary>
        /// Backing list for the top-level nodes; each entry is a root whose Parent is null.
        /// </summary>
        private ObservableCollection<INode> nodes;

        /// <summary>
        /// Current selection; SetSelectedNode writes it directly, skipping the setter's screen
        /// switch.
        /// </summary>
        private INode selectedNode;

        #endregion

        #region Properties

        /// <summary>
        /// The view as a FrameworkElement; null until InitViews has run, or when the view is not a
        /// FrameworkElement.
        /// </summary>
        internal FrameworkElement MainView 
        { 
            get
            {
                return this.WorkspaceExplorerView as FrameworkElement;
            }
        }
       
        public DelegateCommand<object> AddProjectCommand { get; private set; }

        public DelegateCommand<object> AddDataNodeCommand { get; set; }

        public DelegateCommand<object> AddDataScreenCommand { get; private set; }

        public DelegateCommand<object> AddMemoryScreenCommand { get; private set; }

        public DelegateCommand<object> AddKernelScreenCommand { get; private set; }

        public DelegateCommand<object> AddOS2KernelScreenCommand { get; private set; }

        public DelegateCommand<object> AddTCP_IP_ScreenCommand { get; private set; }

        public DelegateCommand<object> AddUSBScreenCommand { get; private set; }

        public DelegateCommand<object> AddLibScreenCommand { get; private set; }

        public DelegateCommand<object> AddOscilloscope_Screen { get; private set; }

        public DelegateCommand<object> DeleteCommand { get; private set; }

        public DelegateCommand<object> OutdentCommand { get; private set; }

        public DelegateCommand<object> IndentCommand { get; private set; }
        
        public DelegateCommand<object> ImportScreenCommand { get; private set; }

        public DelegateCommand<object> ExportScreenCommand { get; private set; }   

        /// <summary>
        /// Raises a change notification only when a different collection instance is assigned.
        /// </summary>
        public ObservableCollection<INode> Nodes
        {
            get { return this.nodes; }
            set
            {
                if (this.nodes == value)
                {
                    return;
                }

                this.nodes = value;
                this.OnPropertyChanged("Nodes");
            }
        }

        public INode SelectedNode
        {
            get
            {
                return this.selectedNode;
            }

            set
            {
                // A null value clears the selection without raising PropertyChanged or re-querying
                // the commands, so callers that need the UI refreshed must do that themselves, as
                // OnConfirmDialogClosed does.
                if (value != null)
                {
                    if (this.selectedNode != value)
                    {
                        this.selectedNode = value;
                        // Selecting a screen node also asks the model to bring up that screen by
                        // its UniqueID; project and data nodes only change the selection.
                        if (this.selectedNode.NodeType == NodeType.Screen)
                        {
                            this.WorkspaceExplorerModel.SwitchToScreen(this.selectedNode.UniqueID);
                        }

                        // Command states are refreshed before PropertyChanged, because most
                        // CanExecute checks depend on the new selection.
                        this.RaiseCanExecuteChanged();
                        this.OnPropertyChanged("SelectedNode");
                    }
                }
                else
                {
                    this.selectedNode = null;
                }
            }
        }

        /// <summary>
        /// Model that owns the screens; it must be set before any command is run or queried, since
        /// most handlers call it without a null check.
        /// </summary>
        internal WorkspaceExplorerModel WorkspaceExplorerModel { get; set; }

        private IView WorkspaceExplorerView { get; set; }

        #endregion
        
        #region Public Methods
        
        /// <summary>
        /// Notify to the upper layers that on the WorkspaceExplorer some actions happen, which modify the workspace.
        /// </summary>
        public void NotifyWorkspaceChanged()
        {
            EventAggregator.SendMessage(new NotifyWorkspaceChangedCommand(EventAggregatorRequesterId));
        }
        
        #endregion

        #region Internal Methods

        /// <summary>
        /// Replaces Nodes with a new collection holding one root project, whose registered id also
        /// serves as its display name.
        /// </summary>
        internal void Init()
        {
            INode root = new Node { IsEnable = true, NodeType = NodeType.Project };

            root.UniqueID = NamingService.Register(root);
            root.Name = root.UniqueID;
            // Each node gets the header-change callback so a rename can reach the model and mark
            // the workspace as changed.
            root.ChangeScreenHeader = this.ChangeScreenHeader;
            root.Parent = null;

            this.Nodes = new ObservableCollection<INode>();
            // Selected through the setter before it is added; a project selection does not switch
            // screens, so the order has no visible effect here.
            this.SelectedNode = root;

            this.Nodes.Add(root);
        }

        /// <summary>
        /// Disables the view while the application is starting and enables it once ready; other
        /// states and views of another type leave it as it is.
        /// </summary>
        internal void UpdateLayout(ApplicationState state)
        {
            switch (state)
            {
                case ApplicationState.Starting:
                    {
                        var view = this.WorkspaceExplorerView as WorkspaceExplorer;

                        if (view != null)
                        {
                            view.IsEnabled = false;
                        }
                        break;
                    }

                case ApplicationState.Ready:
                    {
                        var view = this.WorkspaceExplorerView as WorkspaceExplorer;

                        if (view != null)
                        {
                            view.IsEnabled = true;
                        }

                        break;
                    }
            }
        }

        internal void InitCommands()
        {
            var commands = new List<DelegateCommand<object>>();
            // The base Commands property gets the same list instance, so the commands added below
            // become part of it.
            this.Commands = commands;

            this.AddProjectCommand = new DelegateCommand<object>(
                this.ExecuteAddProjectCommand,
                this.CanExecuteAddProjectCommand);

            commands.Add(this.AddProjectCommand);

            this.AddDataNodeCommand = new DelegateCommand<object>(
                this.ExecuteAddDataNodeCommand,
                this.CanExecuteAddDataNodeCommand);

            commands.Add(this.AddDataNodeCommand);

            this.AddDataScreenCommand = new DelegateCommand<object>(
                this.ExecuteAddDataScreenCommand,
                this.CanExecuteAddDataScreenCommand);

            commands.Add(this.AddDataScreenCommand);

            this.AddMemoryScreenCommand = new DelegateCommand<object>(
                this.ExecuteAddMemoryScreenCommand,
                this.CanExecuteAddMemoryScreenCommand);

            commands.Add(this.AddMemoryScreenCommand);

            this.AddKernelScreenCommand = new DelegateCommand<object>(
                this.ExecuteAddKernelAwarenessScreenCommand,
                this.CanExecuteAddKernelAwarenessScreenCommand);

            commands.Add(this.AddKernelScreenCommand);

            this.AddOS2KernelScreenCommand = new DelegateCommand<object>(
                this.ExecuteAddOS2KernelScreenCommand,
                this.CanExecuteAddOS2KernelScreenCommand);

            commands.Add(this.AddOS2KernelScreenCommand);

            this.AddTCP_IP_ScreenCommand = new DelegateCommand<object>(
                this.Execute_Add_TCP_IP_Screen,
                this.CanExecute_Add_TCP_IP_Screen);

            commands.Add(this.AddTCP_IP_ScreenCommand);

            this.AddLibScreenCommand = new DelegateCommand<object>(
                this.Execute_Add_Lib_Screen,
                this.CanExecute_Add_Lib_Screen);

            commands.Add(this.AddLibScreenCommand);

            this.AddUSBScreenCommand = new DelegateCommand<object>(
                this.Execute_Add_USB_Screen,
                this.CanExecute_Add_USB_Screen);

            commands.Add(this.AddUSBScreenCommand);

            // Unlike the other handlers, this one skips the private modifier, but it is still
            // private by default.
            this.AddOscilloscope_Screen = new DelegateCommand<object>(
                this.Execute_Add_Oscilloscope_Screen, 
                this.Can_Execute_Add_Oscilloscope_Screen);


            commands.Add(this.AddOscilloscope_Screen);

            this.DeleteCommand = new DelegateCommand<object>(
                this.ExecuteDeleteCommand,
                this.CanExecuteDeleteCommand);

            commands.Add(this.DeleteCommand);

            this.OutdentCommand = new DelegateCommand<object>(
                this.ExecuteOutdentCommand,
                this.CanExecuteOutdentCommand);

            commands.Add(this.OutdentCommand);

            this.IndentCommand = new DelegateCommand<object>(
                this.ExecuteIndentCommand,
                this.CanExecuteIndentCommand);

            commands.Add(this.IndentCommand);

            this.ImportScreenCommand = new DelegateCommand<object>(
                this.ExecuteImportScreenCommand,
                this.CanExecuteImportScreenCommand);

            commands.Add(this.ImportScreenCommand);

            this.ExportScreenCommand = new DelegateCommand<object>(
                this.ExecuteExportScreenCommand,
                this.CanExecuteExportScreenCommand);

            commands.Add(this.ExportScreenCommand);
        }

        internal void AddViewsToTheModule()
        {
            this.InitViews();
        }

        /// <summary>
        /// Wraps a screen the model has registered in a Screen node, attaches it under the current
        /// selection, and selects it.
        /// </summary>
        internal void AddScreen(
            ScreenType type, string registeredName, string screenHeader)
        {
            INode screenNode = new Node
            {
                IsEnable = true, 
                ScreenType = type,
                Name = screenHeader, 
                NodeType = NodeType.Screen,
                UniqueID = registeredName, 
                ChangeScreenHeader = this.ChangeScreenHeader
            };

            // With no selection, the first root is chosen; if the tree is empty, Init builds a
            // fresh root project so there is always a parent to attach to.
            if (this.SelectedNode == null)
            {
                if (this.Nodes.Any())
                {
                    var firstNode = this.Nodes[0];
                    this.SetSelectedNode(firstNode.UniqueID);
                }
                else
                {
                    this.Init();    
                }
            }

            screenNode.Parent = this.SelectedNode;

            // When a screen is selected, the new screen goes into the first root node's SubNodes
            // instead of under that screen.
            if (this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SetSelectedNodeToFirstProjectAvailable();
            }

            this.SelectedNode.SubNodes.Add(screenNode);
            // Going through the setter makes the model switch to the new screen, since its
            // NodeType is Screen.
            this.SelectedNode = screenNode;
        }

        /// <summary>
        /// Moves the selection to the first root; with an empty tree, the selection is left
        /// unchanged.
        /// </summary>
        private void SetSelectedNodeToFirstProjectAvailable()
        {
            if (this.Nodes.Any())
            {
                var firstProject = this.Nodes[0];
                this.SetSelectedNode(firstProject.UniqueID);
            }
        }

        /// <summary>
        /// Selects the node whose UniqueID matches key, without calling SwitchToScreen; an unknown
        /// key changes nothing.
        /// </summary>
        internal void SetSelectedNode(string key)
        {
            var node = this.FindNode(key);

            if (node == null)
            {
                return;
            }

            this.selectedNode = node;
            this.OnPropertyChanged("SelectedNode");
            this.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Builds &lt;content&gt;&lt;nodes&gt;&lt;node .../&gt;...&lt;/nodes&gt;&lt;/content&gt;,
        /// where each node element carries its attributes and nests its children in the same order
        /// as SubNodes.
        /// </summary>
        internal XElement GetXmlStructure()
        {
            XElement result = new XElement("content");

            result.Add(this.GetTreeXmlStructure());

            return result;
        }

        private XElement GetTreeXmlStructure()
        {
            XElement result = new XElement("nodes");

            foreach (INode node in this.Nodes)
            {
                result.Add(this.GetNodeXmlStructure(node));
            }

            return result;
        }

        /// <summary>
        /// Writes one root node; bool and enum attribute values are stored as text by XElement, so
        /// an enum appears by its member name.
        /// </summary>
        private XElement GetNodeXmlStructure(INode node)
        {
            XElement result = new XElement("node");

            result.SetAttributeValue("IsEnable", node.IsEnable);
            // XElement.SetAttributeValue removes the attribute when the value is null, so a node
            // without a name gets no Name attribute.
            result.SetAttributeValue("Name", node.Name);
            result.SetAttributeValue("NodeType", node.NodeType);
            result.SetAttributeValue("ScreenType", node.ScreenType);
            result.SetAttributeValue("UniqueID", node.UniqueID);

            if (node.SubNodes.Count > 0)
            {
                this.SetInnerNodesXmlStructure(node.SubNodes, result);
            }

            return result;
        }

        /// <summary>
        /// Recursive depth-first writer for children; each child element is filled with its own
        /// subtree before it is appended to the parent element.
        /// </summary>
        private void SetInnerNodesXmlStructure(
            ObservableCollection<INode> listOfNodes, XElement result)
        {
            if (listOfNodes.Count > 0)
            {
                foreach (INode node in listOfNodes)
                {
                    XElement nodeResult = new XElement("node");

                    nodeResult.SetAttributeValue("IsEnable", node.IsEnable);
                    nodeResult.SetAttributeValue("Name", node.Name);
                    nodeResult.SetAttributeValue("NodeType", node.NodeType);
                    nodeResult.SetAttributeValue("ScreenType", node.ScreenType);
                    nodeResult.SetAttributeValue("UniqueID", node.UniqueID);

                    this.SetInnerNodesXmlStructure(node.SubNodes, nodeResult);

                    result.Add(nodeResult);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Callback handed to every node. It forwards the rename to the model only while a screen
        /// is selected. It uses the key it is given, not the selection's id. It always reports the
        /// workspace as changed.
        /// </summary>
        private void ChangeScreenHeader(string key, string newHeader)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.WorkspaceExplorerModel.ChangeScreenHeader(key, newHeader);
            }

            this.NotifyWorkspaceChanged();
        }

        /// <summary>
        /// Searches the roots in order and returns the first match from a depth-first, pre-order
        /// walk, or null; with duplicate ids, the earliest one found wins.
        /// </summary>
        private INode FindNode(string key)
        {
            INode result = null;

            foreach (INode node in this.Nodes)
            {
                result = this.FindNode(key, node);

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the node itself before its children, so a parent with a matching id hides any
        /// descendant with the same id.
        /// </summary>
        private INode FindNode(string key, INode node)
        {
            INode result = null;

            // Equals is called on the node's id, so a node whose UniqueID is null throws here.
            if (node.UniqueID.Equals(key))
            {
                result = node;
            }
            else if (node.SubNodes.Count > 0)
            {
                foreach (INode subNode in node.SubNodes)
                {
                    result = this.FindNode(key, subNode);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            else if (node.UniqueID.Equals(key))
            {
                result = node;
            }

            return result;
        }

        private void InitViews()
        {
            // The view keeps a reference back to this view model, and WorkspaceExplorerView holds
            // the view for MainView and UpdateLayout.
            this.WorkspaceExplorerView = new WorkspaceExplorer { ViewModelReference = this };
        }

        /// <summary>
        /// Adds a new root project at the end of Nodes and selects it; the registered id is also
        /// used as its name.
        /// </summary>
        private void ExecuteAddProjectCommand(object arg)
        {
            INode projectNode = new Node { IsEnable = true, NodeType = NodeType.Project };
			projectNode.UniqueID = NamingService.Register(projectNode);
            projectNode.Name = projectNode.UniqueID;
            projectNode.ChangeScreenHeader = this.ChangeScreenHeader;
            projectNode.Parent = null;

            this.SelectedNode = projectNode;
            this.Nodes.Add(projectNode);

            this.NotifyWorkspaceChanged();
        }

        private bool CanExecuteAddProjectCommand(object arg)
        {
            return this.WorkspaceExplorerModel.CanAddProject();
        }

        /// <summary>
        /// Adds a data node as a child of the selection and selects it;
        /// CanExecuteAddDataNodeCommand makes sure the selection is a project or data node, so
        /// SelectedNode is not null here.
        /// </summary>
        private void ExecuteAddDataNodeCommand(object arg)
        {
            INode dataNode = new Node { IsEnable = true, NodeType = NodeType.DataNode };
            dataNode.UniqueID = NamingService.Register(dataNode);
            dataNode.Name = dataNode.UniqueID;
            dataNode.ChangeScreenHeader = this.ChangeScreenHeader;
            dataNode.Parent = this.SelectedNode;

            this.SelectedNode.SubNodes.Add(dataNode);
            this.SelectedNode = dataNode;

            this.NotifyWorkspaceChanged();
        }

        /// <summary>
        /// Enabled only when the model allows it and the selection is a project or data node; data
        /// nodes can therefore be nested inside other data nodes.
        /// </summary>
        private bool CanExecuteAddDataNodeCommand(object arg)
        {
            var result = this.WorkspaceExplorerModel.CanAddDataNode();
            var selectionValidity = false;

            if (this.SelectedNode != null)
            {
                NodeType selectedType = this.SelectedNode.NodeType;

                selectionValidity = selectedType == NodeType.DataNode ||
                                    selectedType == NodeType.Project;
            }
            
            return result && selectionValidity;
        }

        private void ExecuteAddDataScreenCommand(object arg)
        {
            // A selected screen is cleared through the setter's null branch, which raises no
            // notifications, before the model adds the screen.
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            this.WorkspaceExplorerModel.AddDataScreen();
            this.NotifyWorkspaceChanged();
        }

        private bool CanExecuteAddDataScreenCommand(object arg)
        {
            return this.WorkspaceExplorerModel.CanAddDataScreen();
        }

        private void ExecuteAddMemoryScreenCommand(object arg)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            this.WorkspaceExplorerModel.AddMemoryDumpScreen();
            this.NotifyWorkspaceChanged();
        }

        private bool CanExecuteAddMemoryScreenCommand(object arg)
        {
            return this.WorkspaceExplorerModel.CanAddMemoryDumpScreen();
        }

        /// <summary>
        /// The argument picks the screen variant: the exact text "OS-V" selects the OSV kernel
        /// screen, and anything else, null included, keeps the OS3 default.
        /// </summary>
        private void ExecuteAddKernelAwarenessScreenCommand(object arg)
        {
            var screenType = ScreenType.OS3KernelAwareness;

            if (arg != null && arg.ToString().Equals("OS-V"))
            {
                screenType = ScreenType.OSV_KernelAwareness;
            }

            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            // The model check is made here rather than in CanExecute, which always returns true,
            // so the menu entry stays enabled and a refusal is explained in a modal alert owned by
            // the main window.
            if (this.WorkspaceExplorerModel.CanAddKernelAwarenessScreen())
            {
                this.WorkspaceExplorerModel.AddKernelAwarenessScreen(screenType);

                this.NotifyWorkspaceChanged();
            }
            else
            {
                var message = "Please select the symbol file from the symbol browser before adding the µC/OS-III Kernel Awareness Screen.";

                // The alert text follows the screen variant chosen from the argument.
                if (screenType == ScreenType.OSV_KernelAwareness)
                {
                    message = "Please select the symbol file from the symbol browser before adding the Micriµm OS Kernel Screen. ";
                }

                var alertWindow = new AlertWindow {Owner = MainWindow, Message = message};

                alertWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Same flow as the kernel handler, with a single variant: clear a selected screen, then
        /// add the screen or show the alert.
        /// </summary>
        private void Execute_Add_USB_Screen(object obj)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            if (this.WorkspaceExplorerModel.CanAddUSB_AwarenessScreen())
            {
                this.WorkspaceExplorerModel.AddUSB_AwarenessScreen();

                this.NotifyWorkspaceChanged();
            }
            else
            {
                var alertWindow = new AlertWindow
                {
                    Owner = MainWindow,
                    Message =
                        "Please select the Symbol File from the Symbol Browser before adding the µC/USB Awareness Screen."

                };

                alertWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Always enabled; whether the screen can be added is decided when the command runs.
        /// </summary>
        private bool CanExecute_Add_USB_Screen(object obj)
        {
            return true;
        }

        /// <summary>
        /// Same flow as the USB handler, but the check and add calls go to the model's Lib screen
        /// methods.
        /// </summary>
        private void Execute_Add_Lib_Screen(object obj)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            if (this.WorkspaceExplorerModel.CanAddLib_AwarenessScreen())
            {
                this.WorkspaceExplorerModel.AddLib_AwarenessScreen();

                this.NotifyWorkspaceChanged();
            }
            else
            {
                var alertWindow = new AlertWindow
                {
                    Owner = MainWindow,
                    Message =
                        "Please select the Symbol File from the Symbol Browser before adding the µC/USB Awareness Screen."
                };

                alertWindow.ShowDialog();
            }
        }

        private bool CanExecute_Add_Lib_Screen(object obj)
        {
            return true;
        }

        bool Can_Execute_Add_Oscilloscope_Screen(object arg)
        {
            return true;
        }

        /// <summary>
        /// When the model refuses, nothing happens: unlike the other add handlers, no alert is
        /// shown and no change is reported.
        /// </summary>
        private void Execute_Add_Oscilloscope_Screen(object obj)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            if (this.WorkspaceExplorerModel.CanAddOscilloscope_Screen())
            {
                this.WorkspaceExplorerModel.AddOscilloscope_Screen();

                this.NotifyWorkspaceChanged();
            }
        }

        /// <summary>
        /// Chooses between the OS3 and OSV TCP/IP screens from the argument in the same way as the
        /// kernel handler; e.g. arg "OS-V" gives OSV_TCP_IP_Awareness.
        /// </summary>
        private void Execute_Add_TCP_IP_Screen(object arg)
        {
            var screenType = ScreenType.OS3TCP_IP_Awareness;

            if (arg != null && arg.ToString().Equals("OS-V"))
            {
                screenType = ScreenType.OSV_TCP_IP_Awareness;
            }

            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            if (this.WorkspaceExplorerModel.CanAddTCP_IP_AwarenessScreen())
            {
                this.WorkspaceExplorerModel.AddTCP_IP_AwarenessScreen(screenType);

                this.NotifyWorkspaceChanged();
            }
            else
            {
                var message = "Please select the symbol file from the symbol browser before adding the µC/TCP-IP Awareness screen.";

                if (screenType == ScreenType.OSV_TCP_IP_Awareness)
                {
                    message = "Please select the symbol file from the symbol browser before adding the Micriµm OS Net (TCP/IP) screen.";
                }

                var alertWindow = new AlertWindow { Owner = MainWindow, Message = message };

                alertWindow.ShowDialog();
            }
        }

        private bool CanExecute_Add_TCP_IP_Screen(object obj)
        {
            return true;
        }
        
        /// <summary>
        /// Single-variant kernel screen flow: clear a selected screen, then add the screen or
        /// explain the refusal in an alert.
        /// </summary>
        private void ExecuteAddOS2KernelScreenCommand(object obj)
        {
            if (this.SelectedNode != null && this.SelectedNode.NodeType == NodeType.Screen)
            {
                this.SelectedNode = null;
            }

            if (this.WorkspaceExplorerModel.CanAddOS2KernelAwarenessScreen())
            {
                this.WorkspaceExplorerModel.AddOS2KernelAwarenessScreen();

                this.NotifyWorkspaceChanged();
            }
            else
            {
                var alertWindow = new AlertWindow
                {
                    Owner = MainWindow,
                    Message =
                        "Please select the Symbol File from the Symbol Browser before adding the µC/OS-II Kernel Awareness Screen."
                };

                alertWindow.ShowDialog();
            }
        }

        private bool CanExecuteAddOS2KernelScreenCommand(object arg)
        {
            return true;
        }
        private bool CanExecuteAddKernelAwarenessScreenCommand(object arg)
        {
            return true;
        }
      
        /// <summary>
        /// Asks for confirmation before deleting; the actual deletion happens in
        /// OnConfirmDialogClosed once the modal dialog is closed. CanExecuteDeleteCommand ensures
        /// SelectedNode is not null.
        /// </summary>
        private void ExecuteDeleteCommand(object arg)
        {
            var confirmWindow = new ConfirmWindow();

            string nodeType = this.GetSelectedNodeType();

            // The message is built from a localized format string, the localized type label and
            // the node name in single quotes.
            string message = string.Format(Resource.WE_tltConfirmContent, nodeType, "'" + this.SelectedNode.Name + "'");

            confirmWindow.Message = message;
            // The Closed handler is attached before ShowDialog, so it is in place when the dialog
            // closes.
            confirmWindow.Closed += this.OnConfirmDialogClosed;
            confirmWindow.Owner = MainWindow;
            confirmWindow.ShowDialog();
        }

        /// <summary>
        /// Localized label for the selected node's type; any other NodeType gives an empty string.
        /// </summary>
        private string GetSelectedNodeType()
        {
            var nodeType = string.Empty;

            switch (this.SelectedNode.NodeType)
            {
                case NodeType.DataNode: 
                    nodeType = Resource.WE_tltDataNode;
                    break;

                case NodeType.Project:
                    nodeType = Resource.WE_tltProject;
                    break;

                case NodeType.Screen:
                    nodeType = Resource.WE_tltScreen;
                    break;
            }

            return nodeType;
        }

        /// <summary>
        /// Runs only for a ConfirmWindow sender, and any result other than Yes leaves the tree as
        /// it was.
        /// </summary>
        private void OnConfirmDialogClosed(object sender, System.EventArgs e)
        {
            if (sender is ConfirmWindow confirmDialog)
            {
                var result = confirmDialog.Result;

                if (result != ConfirmWindow.WindowResult.Yes)
                {
                    return;
                }

                // DeleteSelectNode runs right away and detaches the subtree; the Where filter is
                // only applied while the foreach walks the returned list.
                var screensToDeleteFromDictionary = this.DeleteSelectNode()
                    .Where(node => node.NodeType == NodeType.Screen);

                foreach (var screen in screensToDeleteFromDictionary)
                {
                    // Only screen nodes are removed from the model by id; project and data nodes
                    // exist only in this tree.
                    this.WorkspaceExplorerModel.Delete(screen.UniqueID);
                }

                // Setting null through the setter raises nothing, so the notification and command
                // refresh are done explicitly here.
                this.SelectedNode = null;
                this.OnPropertyChanged("SelectedNode");
                this.RaiseCanExecuteChanged();
                this.NotifyWorkspaceChanged();
            }
        }

        /// <summary>
        /// Collects the selected node and every descendant, pre-order, before detaching the
        /// selected node from its parent or from the root list. The caller clears the selection
        /// afterwards.
        /// </summary>
        private IEnumerable<INode> DeleteSelectNode()
        {
            // For example, deleting data node D that holds screen S returns [D, S] and removes D
            // from its project's SubNodes.
            var result = new List<INode> { this.SelectedNode };

            foreach (INode node in this.SelectedNode.SubNodes)
            {
                this.DeleteNode(node, ref result);
            }

            // A node without a parent is a root, so it is taken out of Nodes instead.
            if (this.SelectedNode.Parent != null)
            {
                this.SelectedNode.Parent.SubNodes.Remove(this.SelectedNode);
            }
            else
            {
                this.Nodes.Remove(this.SelectedNode);
            }

            return result;
        }

        /// <summary>
        /// Adds the node and then its descendants in pre-order to the shared list.
        /// </summary>
        private void DeleteNode(INode node, ref List<INode> nodesToDelete)
        {
            nodesToDelete.Add(node);

            foreach (INode subNode in node.SubNodes)
            {
                this.DeleteNode(subNode, ref nodesToDelete);
            }
        }

        /// <summary>
        /// Requires a selection and the model's permission.
        /// </summary>
        private bool CanExecuteDeleteCommand(object arg)
        {
            var result = this.SelectedNode != null;

            return this.WorkspaceExplorerModel.CanDelete() && result;
        }

        /// <summary>
        /// Moves a data node whose parent is a project up to the top level. The node is turned into
        /// a project, appended at the end of Nodes, and selected. Its own children move with it.
        /// </summary>
        private void ExecuteOutdentCommand(object arg)
        {
            if (this.SelectedNode.Parent.NodeType == NodeType.Project)
            {
                INode node = this.SelectedNode;

                // Detaching happens before Parent is cleared, since the parent is reached through
                // the node.
                this.SelectedNode.Parent.SubNodes.Remove(this.SelectedNode);
                node.Parent = null;
                node.NodeType = NodeType.Project;
                this.Nodes.Add(node);
                this.SetSelectedNode(node.UniqueID);
                this.NotifyWorkspaceChanged();
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so Parent is read only for data nodes, and a data node is
        /// expected to have a parent.
        /// </summary>
        private bool CanExecuteOutdentCommand(object arg)
        {
            var result = this.WorkspaceExplorerModel.CanOutdent();
            var selectionValidity = false;

            if (this.SelectedNode != null)
            {
                selectionValidity = this.SelectedNode.NodeType == NodeType.DataNode &&
                                    this.SelectedNode.Parent.NodeType == NodeType.Project;
            }

            return result && selectionValidity;
        }

        /// <summary>
        /// Wraps the selected root project in a new project. The selected project becomes a data
        /// node inside it. The new project takes the old one's place in Nodes and is selected.
        /// </summary>
        private void ExecuteIndentCommand(object arg)
        {
            INode projectNode = new Node { IsEnable = true, NodeType = NodeType.Project };

            projectNode.UniqueID = NamingService.Register(projectNode);
            projectNode.Name = projectNode.UniqueID;
            projectNode.ChangeScreenHeader = this.ChangeScreenHeader;
            projectNode.Parent = null;

            INode dataNode = this.SelectedNode;
            
            dataNode.NodeType = NodeType.DataNode;
            dataNode.Parent = projectNode;

            // The index is read before removal so the wrapper goes back to the same place; e.g.
            // with Nodes [A, B, C] and B selected, the index is 1, removing B gives [A, C], and
            // inserting P gives [A, P, C] with B inside P.
            int indexOfCurrentNode = this.Nodes.IndexOf(this.SelectedNode);

            projectNode.SubNodes.Add(dataNode);
            this.Nodes.Remove(this.SelectedNode);
            // Relies on the selected project being one of the roots; CanExecuteIndentCommand only
            // checks that its type is Project.
            this.Nodes.Insert(indexOfCurrentNode, projectNode);
            this.SetSelectedNode(projectNode.UniqueID);
            this.NotifyWorkspaceChanged();
        }

        /// <summary>
        /// Enabled when the model allows it and a project is selected.
        /// </summary>
        private bool CanExecuteIndentCommand(object arg)
        {
            var result = this.WorkspaceExplorerModel.CanIndent();
            var selectionValidity = false;

            if (this.SelectedNode != null)
            {
                selectionValidity = this.SelectedNode.NodeType == NodeType.Project;
            }
            
            return result && selectionValidity;
        }

        /// <summary>
        /// The model does all of the import work; this handler neither reports a workspace change
        /// nor touches the selection.
        /// </summary>
        private void ExecuteImportScreenCommand(object obj)
        {
            this.WorkspaceExplorerModel.ImportScreen();
        }

        /// <summary>
        /// Import is offered only while a project or data node is selected.
        /// </summary>
        private bool CanExecuteImportScreenCommand(object arg)
        {
            return this.SelectedNode != null &&
                   (this.SelectedNode.NodeType == NodeType.Project ||
                    this.SelectedNode.NodeType == NodeType.DataNode);
        }

        /// <summary>
        /// Exports the selected screen by id; CanExecuteExportScreenCommand guarantees a screen is
        /// selected.
        /// </summary>
        private void ExecuteExportScreenCommand(object obj)
        {
            string uniqueId = this.SelectedNode.UniqueID;
            this.WorkspaceExplorerModel.ExportScreen(uniqueId);
        }

        private bool CanExecuteExportScreenCommand(object arg)
        {
            return this.SelectedNode != null &&
                   this.SelectedNode.NodeType == NodeType.Screen;
        }

        #endregion
    }
}
