using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.Common.Controls;
using Caltalix.Ucprobe.Controls.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Controls;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Settings.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Symbols.Common;
using Caltalix.Ucprobe.Controls.Spreadsheet.Model;

namespace Caltalix.Ucprobe.Controls.Common
{

    [System.CLSCompliant(false)]
    public sealed class ControlDispatcher : IDispatcher, IRunnable, IControlDispatcher
    {
        #region FIELDS
        /// <summary>
        /// This offset is used both for cascading imported old spreadsheets by index and as the
        /// default drop point for a new spreadsheet.
        /// </summary>
        private const int SS_OFFSET_X = 100;
        private const int SS_OFFSET_Y = 100;
        #endregion



        #region CONSTRUCTORS
        /// <summary>
        /// Constructor for a class.
        /// </summary>
        /// <param name="settingsDispatcher">Setting Dispatcher.</param>
        public ControlDispatcher(SettingsDispatcher settingsDispatcher)
        {
            // Settings must be provided because starting nodes and screens reads the communication
            // settings from it.
            Settings = settingsDispatcher;
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the controls.
        /// </summary>
        public List<CustomDiagramNode> Nodes { get; set; }
        /// <summary>
        /// Gets or sets AwarenessScreens.
        /// </summary>
        public List<IAwarenessScreen> AwarenessScreens { get; set; }
        /// <summary>
        /// Gets or sets OscilloscopeScreens.
        /// </summary>
        public List<IOscilloscope_Screen> OscilloscopeScreens { get; set; }
        /// <summary>
        /// Gets or sets MemoryDumpScreens.
        /// </summary>
        public List<IMemoryDumpScreen> MemoryDumpScreens { get; set; }
        /// <summary>
        /// Gets or sets the GetSymbolInformation command.
        /// Used when adding a control to view to ask for symbol information about the symbol
        /// that is being added during Drag and Drop operation.
        /// </summary>
        public GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }
        /// <summary>
        /// Gets or sets the GetFirstScreenUniqueId command.
        /// </summary>
        public GetFirstScreenUniqueIdDelegate GetFirstScreenUniqueIdCommand { get; set; }
        #endregion

        #region PROPERTIES
        private GraphControlDispatcher GraphDispatcher { get; set; }

        private LinearControlDispatcher LinearDispatcher { get; set; }

        private MiscellaneousControlDispatcher MiscellaneousDispatcher { get; set; }

        private NumericControlDispatcher NumericDispatcher { get; set; }

        private QuadrantControlDispatcher QuadrantDispatcher { get; set; }

        private RadialControlDispatcher RadialDispatcher { get; set; }

        private SemicircleControlDispatcher SemicircleDispatcher { get; set; }

        private ThermometerControlDispatcher ThermometerDispatcher { get; set; }

        private CylinderControlDispatcher CylinderDispatcher { get; set; }

        private HalfDonutControlDispatcher HalfDonutDispatcher { get; set; }

        public SettingsDispatcher Settings { get; set; }
        #endregion

        #region METHODS

        /// <summary>
        /// This method will search in nodes for node that has owner screen as this client sent. 
        /// For each node that has owner screen expected, add it to dictionary with registered name. 
        /// Finally, return dictionary.
        /// </summary>
        /// <param name="screenId">Client's uniqueId.</param>
        /// <returns>Dictionary which contains nodes that have owner screen that client creates.</returns>
        public Dictionary<string, string> GetNodeRelations(string screenId)
        {
            var nodeRelations = new Dictionary<string, string>();

            // An empty or unset Nodes collection yields an empty dictionary, not null.
            if (Nodes == null || !Nodes.Any()) return nodeRelations;

            // A node whose ScreenId is null would throw here, because Equals is called on it.
            IEnumerable<CustomDiagramNode> nodesInScreen = Nodes.Where(n => n.ScreenId.Equals(screenId));

            if (nodesInScreen == null || !nodesInScreen.Any()) return nodeRelations;

            foreach (var node in nodesInScreen)
            {
                // The registered name is used as both key and value. Two nodes on one screen with
                // the same registered name would make Add throw an ArgumentException.
                nodeRelations.Add(node.RegisteredName, node.RegisteredName);
            }

            return nodeRelations;
        }



        /// <summary>
        /// This method will fire notification to each node of the deleted screen to decrement subscribers number for it's properties.
        /// Once each node decrements it's subscribers number, this method will remove nodes from Nodes collection.
        /// </summary>
        /// <param name="screenKey">Key of the deleted screen.</param>
        public void DeleteNodesFromDeletedScreen(string screenKey)
        {
            // Every node on the screen is notified before any is removed. Removing inside this
            // loop would break the enumeration.
            foreach (var node in Nodes)
            {
                if (node.ScreenId.Equals(screenKey))
                {
                    node.OnDeleteNode();
                }
            }

            // RemoveAll is done after the loop because a List cannot be modified while a foreach
            // is enumerating it.
            Nodes.RemoveAll(node => node.ScreenId.Equals(screenKey));
        }

        /// <summary>
        /// This method will set active screen in controls - will send message to activate certain control, or to deactivate all other controls.
        /// </summary>
        /// <param name="screenType">Used to recognize if active screen is grid view</param>
        /// <param name="key">Id of active screen.</param>
        public void SetActiveScreenInControls(ScreenType screenType, string key)
        {
            // Every node is touched: nodes on the given screen are activated and all others
            // deactivated, so only one screen's controls stay active.
            foreach (var node in Nodes)
            {
                if (node.ScreenId.Equals(key))
                {
                    node.ActivateControl();
                }
                else
                {
                    node.DeactivateControl();
                }
            }
        }

        /// <summary>
        /// This method helps in creation of custom diagram node specific to control and server side operation performed upon it.
        /// </summary>
        /// <param name="screenId">Id of screen on which we should add node.</param>
        /// <param name="controlType">Type of control.</param>
        /// <param name="droppedPoint">Position to be used when adding symbol by Drag&Drop</param>
        /// <param name="node">XElement to import.</param>
        /// <param name="isCopy">Defined if the imported control is new or just a copy of existing one.</param>
        /// <param name="operation">Describes operation performed upon given node.</param>
        /// <returns> Returns created node.</returns>
        public CustomDiagramNode CreateCustomDiagramNode(string screenId, string controlType, Point droppedPoint, XElement node, bool isCopy, string workspacePath, bool isDrawingShape,
            DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation)
        {
            CustomControl customControl = null;

            if (!isDrawingShape)
            {
                // "NumericUpDown" must be matched exactly before the Contains("Numeric") test
                // below. Otherwise it would be routed to the numeric dispatcher instead of the
                // miscellaneous one.
                if (controlType.Equals("NumericUpDown"))
                {
                    customControl = GetMiscellaneousControl(controlType, node, screenId, workspacePath);
                }
                else if (controlType.Contains("Linear"))
                {
                    customControl = GetLinearControl(controlType, node);
                }
                else if (controlType.Contains("Radial"))
                {
                    customControl = GetRadialControl(controlType, node);
                }
                else if (controlType.Contains("Semicircle"))
                {
                    customControl = GetSemicircleControl(controlType, node);
                }
                else if (controlType.Contains("Quadrant"))
                {
                    customControl = GetQuadrantControl(controlType, node);
                }
                else if (controlType.Contains("Thermometer"))
                {
                    customControl = GetThermometerControl(controlType, node);
                }
                else if (controlType.Contains("Numeric"))
                {
                    customControl = GetNumericControl(controlType, node);
                }
                else if (controlType.Contains("Graph"))
                {
                    customControl = GetGraphControl(controlType, node);
                }
                else if (controlType.Contains("Cylinder"))
                {
                    customControl = GetCylinderControl(controlType, node);
                }
                else if (controlType.Contains("HalfDonut"))
                {
                    customControl = GetHalfDonutControl(controlType, node);
                }
                else
                {
                    customControl = GetMiscellaneousControl(controlType, node, screenId, workspacePath);
                }

                // Every dispatcher here must return a non-null control, because it is dereferenced
                // right away. Drawing shapes skip this block and leave the control null.
                customControl.SpecifigControlType = controlType;
            }

            return CreateCustomDiagramNode(customControl, screenId, droppedPoint, node, isCopy, isDrawingShape, controlType,
                                           drawingRibbonTool, imageExtension, imageSource, operation);
        }

        /// <summary>
        /// This method will start all nodes and screens.
        /// </summary>
        public void Start()
        {
            SetDispatcherForStart();
        }

        /// <summary>
        /// This method will stop all nodes.
        /// </summary>
        public void Stop()
        {
            SetDispatcherForStop();
        }

        /// <summary>
        /// This method will stop all nodes.
        /// </summary>
        public void ShutDown()
        {
            // ShutDown only stops. Releasing nodes and screens is left to CloseApplication.
            Stop();
        }

        #endregion

        #region PRIVATE_METHODS
        /// <summary>
        /// This method helps in creation of custom diagram node specific to control and server side operation performed upon it (continued).
        /// </summary>
        /// <param name="customControl">Control. Can be null if is not diagram shape.</param>
        /// <param name="screenId">Id of screen on which we should add node.</param>
        /// <param name="droppedPoint">Position to be used when adding symbol by Drag&Drop</param>
        /// <param name="node">XElement to import.</param>
        /// <param name="isCopy">Defined if the imported control is new or just a copy of existing one.</param>
        /// <param name="isDrawingShape">Flag representing if we are dealing with control or with diagram shape.</param>
        /// <param name="shapeType">Type of diagram shape. This should have value only if previous flag has value true.</param>
        /// <param name="imageExtension">Extension of image. This should have value only if drawing ribbon tool has value Image.</param>
        /// <param name="imageSource">Image that was selected whe creating image as diagram shape. 
        /// This should have value only if drawing ribbon tool has value Image.</param>
        /// <param name="operation">Describes operation performed upon given node.</param>
        /// <returns> Returns created node.</returns>
        private CustomDiagramNode CreateCustomDiagramNode(CustomControl customControl, string screenId, Point droppedPoint, XElement node, bool isCopy,
            bool isDrawingShape, string shapeType, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource, PersistanceOperation operation)
        {
            CustomDiagramNode customDiagramNode = null;

            if (!isDrawingShape)
            {
                // A null element means a brand-new control rather than an import or copy, and
                // InitControl is told so.
                customControl.InitControl(node == null);
                // The control and its node are registered separately, so each gets its own name
                // from NamingService.
                customControl.RegisteredName = NamingService.Register(customControl);

                customDiagramNode = new CustomDiagramNode(customControl, true, node, GetSymbolInformationCommand, screenId, isCopy, droppedPoint, operation)
                                        {
                                            IsEnabledWithCurrentLicense = customControl.IsEnabledWithCurrentLicense
                                        };

                // These delegates let the control read symbols, runtime mode and its node back
                // from the wrapping node. They are set only after the node exists.
                customControl.GetAssignedSymbols = customDiagramNode.GetSymbols;
                customControl.IsInRuntimeMode = customDiagramNode.IsInRuntimeModeValue;
                customControl.GetNode = customDiagramNode.GetNode;
            }
            else
            {
                customDiagramNode = new CustomDiagramNode(shapeType, true, node, GetSymbolInformationCommand, screenId, isCopy, drawingRibbonTool,
                                                          imageExtension, imageSource, droppedPoint, operation);
            }

            // The screen id and registered name are assigned before InitNode, and the node joins
            // Nodes last. Start, Stop and screen lookups therefore only ever see fully initialised
            // nodes.
            customDiagramNode.RegisteredName = NamingService.Register(customDiagramNode);
            customDiagramNode.ScreenId = screenId;
            customDiagramNode.InitNode();
            Nodes.Add(customDiagramNode);
            return customDiagramNode;
        }

        /// <summary>
        /// This method returns linear block as configuration defined by input atribute
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>Linear Gauge</returns>
        private CustomControl GetLinearControl(string controlType, XElement node)
        {
            return LinearDispatcher.GetLinearControl(controlType, node);
        }

        /// <summary>
        /// This method returns radial block as configuration defined by input atribute
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>Radial Gauge</returns>
        private CustomControl GetRadialControl(string controlType, XElement node)
        {
            return RadialDispatcher.GetRadialControl(controlType, node);
        }

        /// <summary>
        /// This method returns semicirlce gauge as configuration defined by input atribute
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>Semicircle Gauge</returns>
        private CustomControl GetSemicircleControl(string controlType, XElement node)
        {
            return SemicircleDispatcher.GetSemicircleControl(controlType, node);
        }

        /// <summary>
        /// This method returns quadrant as configuration defined by input atribute
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>Quadrant Gauge</returns>
        private CustomControl GetQuadrantControl(string controlType, XElement node)
        {
            return QuadrantDispatcher.GetQuadrantControl(controlType, node);
        }

        /// <summary>
        /// This method create a Thermometer Control
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>Thermometer Gauge</returns>
        private CustomControl GetThermometerControl(string controlType, XElement node)
        {
            return ThermometerDispatcher.GetThermometerControl(controlType, node);
        }

        /// <summary>
        /// This method create a numeric control
        /// </summary>
        /// <param name="node">Provides information to import a numeric</param>
        /// <returns>Numeric control</returns>
        private CustomControl GetNumericControl(string controlType, XElement node)
        {
            return NumericDispatcher.GetNumericControl(controlType, node);
        }

        /// <summary>
        /// This method creat a graph control.
        /// </summary>
        /// <param name="node">Xml Node for the graph.</param>
        /// <returns> Graph control</returns>
        private CustomControl GetGraphControl(string controlType, XElement node)
        {
            return GraphDispatcher.GetGraphControl(controlType, node);
        }

        /// <summary>
        /// This method returns cylinder control
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        private CustomControl GetCylinderControl(string controlType, XElement node)
        {
            return CylinderDispatcher.GetCylinderControl(controlType, node);
        }


        /// <summary>
        /// This method returns half doughnut control as configuration defined by input attribute
        /// </summary>
        /// <param name="node">Provides information to import a gauge</param>
        /// <returns>HalfDonut Gauge</returns>
        private CustomControl GetHalfDonutControl(string controlType, XElement node)
        {
            return HalfDonutDispatcher.GetHalfDonutControl(controlType,node);
        }

        private CustomControl GetMiscellaneousControl(string controlType, XElement node, string screenID, string workspacePath)
        {
            return  MiscellaneousDispatcher.GetMiscellaneousControl(controlType, node,screenID, workspacePath);
        }
        /// <summary>
        /// Control dispatcher command.
        /// Recives commands from clients informing it what operation needs to be done upon the control.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void OnControlDispatcherCommand(ControlDispatcherRequestCommand command)
        {
            try
            {
                // Actions not listed here are ignored without error.
                switch (command.Action)
                {
                    case ControlDispatcherRequestCommand.CommandAction.DeleteControlRequest:
                        PerformDeleteControlAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.AddSymbolsRequest:
                        PerformAddSymbolsAction(command);
                        break;
                    // All awareness variants, including the trace, stats and context-switching
                    // ones, share the same add and remove handling.
                    case ControlDispatcherRequestCommand.CommandAction.AddAwarenessScreen:
                    case ControlDispatcherRequestCommand.CommandAction.AddAwarenessScreenFromDnpc_OS_TaskTrace:
                    case ControlDispatcherRequestCommand.CommandAction.AddAwarenessScreenFromDnpc_OS_Stats:
                    case ControlDispatcherRequestCommand.CommandAction.AddAwarenessScreenFromDnpc_OS_ContextSwitching:
                        PerformAddAwarenessScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.RemoveAwarenessScreen:
                    case ControlDispatcherRequestCommand.CommandAction.RemoveAwarenessScreenFromDnpc_OS_TaskTrace:
                    case ControlDispatcherRequestCommand.CommandAction.RemoveAwarenessScreenFromDnpc_OS_Stats:
                    case ControlDispatcherRequestCommand.CommandAction.RemoveAwarenessScreenFromDnpc_OS_ContextSwitching:
                        PerformRemoveAwarenessScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Add_OS2_KAcreen:
                        PerformAddOS2_KAScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Remove_OS2_KAcreen:
                        PerformRemoveOS2_KAScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Add_Oscilloscope_Screen:
                        PerformAdd_Oscilloscope_ScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Remove_Oscilloscope_Screen:
                        PerformRemove_Oscilloscope_ScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Add_MemoryDump_Screen:
                        PerformAdd_MemoryDump_ScreenAction(command);
                        break;
                    case ControlDispatcherRequestCommand.CommandAction.Remove_MemoryDump_Screen:
                        PerformRemove_MemoryDump_ScreenAction(command);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Perform operation with dispatch command DeleteControl.
        /// Deletes specifi node form Nodes collection. After that performs all cleanup tasks.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformDeleteControlAction(ControlDispatcherRequestCommand command)
        {
            // The command may refer to a node that is no longer tracked. In that case nothing
            // happens, so a repeated delete is harmless.
            if (Nodes.Contains(command.Node))
            {
                // The node is notified before it leaves the collection, matching the order used in
                // DeleteNodesFromDeletedScreen.
                command.Node.OnDeleteNode();
                Nodes.Remove(command.Node);
            }
        }

        /// <summary>
        /// Perform operation with dispatch command AddSymbols.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformAddSymbolsAction(ControlDispatcherRequestCommand command)
        {
            switch (command.ScreenType)
            {
                // On a grid view, symbols go only to nodes that are both on the command's screen
                // and selected. With no selection, nothing is added.
                case ScreenType.GridView:
                    foreach (CustomDiagramNode node in Nodes)
                    {
                        if (node.ScreenId.Equals(command.ScreenId) && node.IsSelected)
                        {
                            node.AddSymbolsToDiagramNode(command.Symbols, true);
                        }
                    }
                    break;
                // Oscilloscope and memory dump screens are matched by screen id only. Other screen
                // types are ignored.
                case ScreenType.Oscilloscope :
                    AddSymbolsToOscilloscopeScreen(command);
                    break;
                case ScreenType.MemDump:
                    AddSymbolsToMemoryDumpScreen(command);
                    break;

            }

        }

        /// <summary>
        /// Perform operation with dispatch command AddAwarenessScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformAddAwarenessScreenAction(ControlDispatcherRequestCommand command)
        {
            AwarenessScreens.Add(command.AwarenessScreen);
        }

        /// <summary>
        /// Perform operation with dispatch command RemoveAwarenessScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformRemoveAwarenessScreenAction(ControlDispatcherRequestCommand command)
        {
            // The screen is deleted before it leaves the list, and the reference on the command is
            // cleared afterwards.
            command.AwarenessScreen.DeleteScreen();
            AwarenessScreens.Remove(command.AwarenessScreen);
            command.AwarenessScreen = null;
        }

        /// <summary>
        /// Perform operation with dispatch command AddOS2_KAScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformAddOS2_KAScreenAction(ControlDispatcherRequestCommand command)
        {
            AwarenessScreens.Add(command.AwarenessScreen);
        }

        /// <summary>
        /// Perform operation with dispatch command RemoveOS2_KAScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformRemoveOS2_KAScreenAction(ControlDispatcherRequestCommand command)
        {
            // This uses the same sequence as the awareness remove: delete the screen, remove it
            // from the list, then clear the command's reference.
            command.AwarenessScreen.DeleteScreen();
            AwarenessScreens.Remove(command.AwarenessScreen);
            command.AwarenessScreen = null;
        }


        /// <summary>
        /// Perform operation with dispatch command AddOscilloscopeScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformAdd_Oscilloscope_ScreenAction(ControlDispatcherRequestCommand command)
        {
            OscilloscopeScreens.Add(command.Oscilloscope_Screen);
            command.Oscilloscope_Screen = null;
        }

        /// <summary>
        /// Perform operation with dispatch command RemoveOscilloscopeScreen.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void PerformRemove_Oscilloscope_ScreenAction(ControlDispatcherRequestCommand command)
        {
            // Oscilloscope removal closes the screen instead of deleting it, and leaves the
            // command's reference in place.
            command.Oscilloscope_Screen.Close();
            OscilloscopeScreens.Remove(command.Oscilloscope_Screen);
        }

        
        /// <summary>
        /// Perform operation with dispatch command AddSymbols.
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void AddSymbolsToOscilloscopeScreen(ControlDispatcherRequestCommand command)
        {
            // Several screens sharing one id would all receive the symbols.
            foreach (IOscilloscope_Screen screen in OscilloscopeScreens)
            {
                if (screen.ScreenId.Equals(command.ScreenId))
                {
                    screen.AddSymbolsToControl(command.Symbols);
                }
            }
        }


        private void PerformAdd_MemoryDump_ScreenAction(ControlDispatcherRequestCommand command)
        {
            MemoryDumpScreens.Add(command.MemoryDumpScreen);
            command.MemoryDumpScreen = null;
        }


        private void PerformRemove_MemoryDump_ScreenAction(ControlDispatcherRequestCommand command)
        {
            // Memory dump removal closes the screen and leaves the command's reference in place,
            // like oscilloscope removal.
            command.MemoryDumpScreen.Close();
            MemoryDumpScreens.Remove(command.MemoryDumpScreen);
        }


        /// <summary>
        /// Perform operation with dispatch command AddSymbols for memory dump screen  .
        /// </summary>
        /// <param name="command">Command which contains Target and Action fields.</param>
        private void AddSymbolsToMemoryDumpScreen(ControlDispatcherRequestCommand command)
        {
            // Several screens sharing one id would all receive the symbols.
            foreach (var screen in MemoryDumpScreens)
            {
                if (screen.ScreenId.Equals(command.ScreenId))
                {
                    screen.AddSymbolsToControl(command.Symbols);
                }
            }
        }

        #endregion


        #region IDispatcher Members

        #region METHODS

        /// <summary>
        /// Method that will impord all controls and server side controls properties from file. 
        /// </summary>
        /// <param name="spreadsheetToAdd">Old spreadsheet XElement to import.</param>
        /// <param name="workspacePath">Path to workspace directory.</param>
        /// <param name="index">Used to calculate new starting point when importing old saved controls. For first spreadsheet index = 0, 
        /// for second spreadsheet index = 1 etc. so new spreadsheet will have starting point as (0,0), (100,100), (200,200) ... </param>
        /// <returns>New created node for spreadsheet.</returns>
        public CustomDiagramNode CreateOldSpreadsheetWindowAsNode(XElement spreadsheetToAdd, string workspacePath, int index,
            bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension, BitmapSource imageSource)
        {
            // The offset grows with the index. For example, index 0 gives (0, 0), index 2 gives
            // (200, 200) and index 3 gives (300, 300), so imported spreadsheets cascade instead of
            // stacking.
            int startingPointWidth = SS_OFFSET_X * index;
            int startingPointHeight = SS_OFFSET_Y * index;
            // Old spreadsheets always go onto the screen returned by
            // GetFirstScreenUniqueIdCommand, whatever screen is active. The delegate must be set
            // before this is called.
            string currentScreenId = GetFirstScreenUniqueIdCommand();
            Point startingPoint = new Point(startingPointWidth, startingPointHeight);
            // The isOldSpreadsheetScreen argument is true here. That skips the origin shift and
            // reads "content" directly under the element, not under "innercontent".
            return PerformCreateControlAction(currentScreenId, "Spreadsheet", startingPoint, spreadsheetToAdd, false,
                workspacePath, true, isDrawingShape, drawingRibbonTool, imageExtension, imageSource, PersistanceOperation.Import);
        }

        /// <summary>
        /// Creates child window based on file from where we are importing control.
        /// </summary>
        /// <param name="controlType">Specific control name that is imported from file.</param>
        /// <param name="droppedPoint">Point used when using Drag and Drop. Used for symbol adding.</param>
        /// <param name="properties">XELement from specific control name</param>
        /// <param name="isCopy">Indicates if creation is copy or import</param>
        /// <param name="screenId">Screen ID for imported control</param>
        /// <param name="isDrawingShape">Flag representing if we are dealing with control or with diagram shape</param>
        /// <param name="drawingRibbonTool">One of the possible tools used for drawing diagram shapes. This concretely represents type of diagram shape</param>
        /// <param name="imageExtension">Extension of image. This should have value only if drawing ribbon tool has value Image.</param>
        /// <param name="imageSource">Image that was selected whe creating image as diagram shape. 
        /// This should have value only if drawing ribbon tool has value Image.</param>
        /// <param name="operation">Describes operation performed upon given node.</param>
        /// <returns>Returns the created control.</returns>
        public CustomDiagramNode PerformCreateControlAction(string screenId, string controlType, Point droppedPoint, XElement properties, bool isCopy,
            string workspacePath, bool isOldSpreadsheetScreen, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool, string imageExtension,
            BitmapSource imageSource, PersistanceOperation operation)
        {
            CustomDiagramNode customDiagramNode = null;

            // A new spreadsheet dropped at the origin is moved to (100, 100). Old spreadsheet
            // screens skip this because CreateOldSpreadsheetWindowAsNode has already placed them
            // by index.
            if (controlType.Equals("Spreadsheet") && !isOldSpreadsheetScreen && droppedPoint.X == 0 && droppedPoint.Y == 0)
            {
                droppedPoint.X = SS_OFFSET_X;
                droppedPoint.Y = SS_OFFSET_Y;
            }
            customDiagramNode = CreateCustomDiagramNode(screenId, controlType, droppedPoint, properties, isCopy, workspacePath, isDrawingShape,
                                                        drawingRibbonTool, imageExtension, imageSource, operation);

            if (!isDrawingShape)
            {
                // OnControlLoaded runs after the node is built and registered, so the control can
                // already reach its node through GetNode.
                customDiagramNode.InnerControl.OnControlLoaded(properties);

                // File content is only loaded when an element was supplied. A freshly created
                // spreadsheet has a null element and keeps its defaults.
                if (properties != null && customDiagramNode.InnerControl.ControlType == ControlType.Spreadsheet)
                {
                    if (customDiagramNode.InnerControl is SpreadsheetModel)
                    {
                        // Old saved spreadsheet screens keep "content" directly under the element.
                        // Nodes saved from a diagram nest it under "innercontent". When either
                        // element is missing, nothing is loaded from file.
                        if (isOldSpreadsheetScreen)
                        {
                            XElement content = properties.Element("content");
                            if (content != null)
                            {
                                (customDiagramNode.InnerControl as SpreadsheetModel).InitPropertiesFromFile(content, workspacePath);
                            }
                        }
                        else
                        {
                            XElement innerContentProperties = properties.Element("innercontent");
                            if (innerContentProperties != null)
                            {
                                XElement content = innerContentProperties.Element("content");
                                if (content != null)
                                {
                                    (customDiagramNode.InnerControl as SpreadsheetModel).InitPropertiesFromFile(content, workspacePath);
                                }
                            }
                        }
                    }
                }
            }

            return customDiagramNode;
        }

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// Initializes all dispatchers.
        /// </summary>
        public void InitProperties()
        {
            // All four collections are created here. Every other member assumes InitProperties has
            // already run, and calling it again drops everything tracked so far.
            Nodes = new List<CustomDiagramNode>();
            AwarenessScreens = new List<IAwarenessScreen>();
            OscilloscopeScreens = new List<IOscilloscope_Screen>();
            MemoryDumpScreens = new List<IMemoryDumpScreen>();

            InitDispatcherObjects();
            SubscribeToCommands();
        }

        /// <summary>
        /// Performs all cleanup tasks.
        /// </summary>
        public void CloseApplication()
        {
            CloseCurrentObjects();
        }

        /// <summary>
        /// Inits all Dispatchers.
        /// </summary>
        private void InitDispatcherObjects()
        {
            // The graph and miscellaneous dispatchers capture GetSymbolInformationCommand as it is
            // at this moment. It must therefore be assigned before InitProperties is called.
            GraphDispatcher = new GraphControlDispatcher(GetSymbolInformationCommand);
            LinearDispatcher = new LinearControlDispatcher();
            MiscellaneousDispatcher = new MiscellaneousControlDispatcher(GetSymbolInformationCommand);
            NumericDispatcher = new NumericControlDispatcher();
            QuadrantDispatcher = new QuadrantControlDispatcher();
            RadialDispatcher = new RadialControlDispatcher();
            SemicircleDispatcher = new SemicircleControlDispatcher();
            ThermometerDispatcher = new ThermometerControlDispatcher();
            CylinderDispatcher = new CylinderControlDispatcher();
            HalfDonutDispatcher = new HalfDonutControlDispatcher();
        }

        /// <summary>
        /// Subscribes to Control Dispatchers command event.
        /// </summary>
        private void SubscribeToCommands()
        {
            // Unsubscribing before subscribing keeps a single handler registered when
            // InitProperties runs more than once, so each request command is handled only once.
            EventAggregator.Unsubscribe<ControlDispatcherRequestCommand>(OnControlDispatcherCommand);
            EventAggregator.Subscribe<ControlDispatcherRequestCommand>(OnControlDispatcherCommand);
        }

        /// <summary>
        /// Starts Node dispatcher.
        /// </summary>
        private void SetDispatcherForStart()
        {
            // Nodes start first, then awareness, oscilloscope and memory dump screens. Stop and
            // close follow the same order.
            SetNodesForStart();
            SetAwarenessScreensForStart();
            SetOscilloscopeScreensForStart();
            SetMemoryDumpScreensForStart();
        }

        /// <summary>
        /// Stops Node dispatcher.
        /// </summary>
        private void SetDispatcherForStop()
        {
            SetNodesForStop();
            SetAwarenessScreensForStop();
            SetOscilloscopeScreensForStop();
            SetMemoryDumpScreensForStop();
        }

        /// <summary>
        /// Performs all cleanup tasks.
        /// </summary>
        private void CloseCurrentObjects()
        {
            // Close leaves every item in its collection. Only the objects themselves are cleaned
            // up.
            CloseNodes();
            CloseAwarenessScreens();
            CloseOscilloscopeScreens();
            CloseMemoryDumpScreens();
        }

        /// <summary>
        /// Performs all cleanup tasks for nodes
        /// </summary>
        private void CloseNodes()
        {
            foreach (CustomDiagramNode node in Nodes)
            {
                node.Close();
            }
        }

        /// <summary>
        /// Performs all cleanup tasks for Awareness screens.
        /// </summary>
        private void CloseAwarenessScreens()
        {
            foreach (IAwarenessScreen screen in AwarenessScreens)
            {
                screen.Close();
            }
        }


        /// <summary>
        /// Performs all cleanup tasks for oscilloscope screens.
        /// </summary>
        private void CloseOscilloscopeScreens()
        {
            foreach (IOscilloscope_Screen screen in OscilloscopeScreens)
            {
                screen.Close();
            }
        }
 
        /// <summary>
        /// Performs all cleanup tasks for memory dump screens.
        /// </summary>
        private void CloseMemoryDumpScreens()
        {
            foreach (var screen in MemoryDumpScreens)
            {
                screen.Close();
            }
        }
        /// <summary>
        /// Starts all nodes.
        /// </summary>
        private void SetNodesForStart()
        {
            // The settings type is read once from the selected interface and passed to every node.
            // Settings.CommSettings.SelectedInterface must be set before Start.
            SettingsType settingsType = Settings.CommSettings.SelectedInterface.GetSettingsType();

            foreach (CustomDiagramNode node in Nodes)
            {
                node.Start(settingsType);
            }
        }

        /// <summary>
        /// Stops all nodes.
        /// </summary>
        private void SetNodesForStop()
        {
            foreach (CustomDiagramNode node in Nodes)
            {
                node.Stop();
            }
        }

        /// <summary>
        /// Starts all awareness screens.
        /// </summary>
        private void SetAwarenessScreensForStart()
        {
            foreach (IAwarenessScreen screen in AwarenessScreens)
            {
                (screen as IRunnableScreen).Start(Settings.CommSettings, false);
            }
        }

        /// <summary>
        /// Stops all awareness screens.
        /// </summary>
        private void SetAwarenessScreensForStop()
        {
            foreach (IAwarenessScreen screen in AwarenessScreens)
            {
                (screen as IRunnableScreen).Stop();
            }
        }

        /// <summary>
        /// Starts all oscilloscope screens.
        /// </summary>
        private void SetOscilloscopeScreensForStart()
        {
            foreach (IOscilloscope_Screen screen in OscilloscopeScreens)
            {
                (screen as IRunnableScreen).Start(Settings.CommSettings, false);
            }
        }

        /// <summary>
        /// Stops all oscilloscope screens.
        /// </summary>
        private void SetOscilloscopeScreensForStop()
        {
            foreach (IOscilloscope_Screen screen in OscilloscopeScreens)
            {
                (screen as IRunnableScreen).Stop();
            }
        }


        /// <summary>
        /// Starts all pc memdump screens.
        /// </summary>
        private void SetMemoryDumpScreensForStart()
        {
            foreach (var screen in MemoryDumpScreens)
            {
                (screen as IRunnableScreen).Start(Settings.CommSettings, false);
            }
        }

        /// <summary>
        /// Stops all pc memdump screens.
        /// </summary>
        private void SetMemoryDumpScreensForStop()
        {
            foreach (var screen in MemoryDumpScreens)
            {
                (screen as IRunnableScreen).Stop();
            }
        }

        #endregion
    }
}
