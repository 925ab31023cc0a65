/*
 * Creates, tracks, selects, removes and serializes the screens shown in a docking workspace.
 * AddScreen builds a screen model from a ScreenType and registers a unique name for it. It wires
 * the model's callbacks back to this dispatcher and announces it in three ways: through
 * AddScreenInWE, as a ControlDispatcherRequestCommand on the EventAggregator, and to the view host
 * through Set_ScreenActionCommand. One shared selection (SelectedScreen, SelectedScreenType,
 * SelectedScreenId) is updated by most lookups by registered name, and symbol additions and
 * control deletions go to whichever screen it holds. A SetActiveScreenCommand subscription lets a
 * view activation flow back in, and the layout setting last given is applied to existing screens
 * and to every later one.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Controls;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.DataScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Lib_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.MemoryDumpScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.OS2.KA;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Oscilloscope;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.TCP_IP_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.USB_Awareness;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.Screens
{
    /// <summary>
    /// Implements the dispatcher contract over the inherited UserScreens list, the EventAggregator
    /// and the command delegates (SetActiveSymbolsCommand, Set_ScreenActionCommand and others) that
    /// the owner assigns.
    /// </summary>
    [System.CLSCompliant(false)]
    public class WindowDispatcher : IWindowDispatcher
    {
        #region Private members

        /// <summary>
        /// Passed to the constructor of every ControlDispatcherRequestCommand built in this class,
        /// so each add, remove, symbol and delete request carries the same sender id.
        /// </summary>
        private const string WindowDispatcherId = "WindowDispatcherOne";

        /// <summary>
        /// Variable to check the selected interface is full screen or ribbon bar
        /// </summary>
        private SettingsType _current_Selected_Interface;

        #endregion

        #region Constructors and Destructors

        public WindowDispatcher()
        {
            // The subscription starts at construction, so a SetActiveScreenCommand that arrives
            // before any screen exists finds nothing in FindScreen and is ignored.
            Init();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns the same UserScreens list object rather than a snapshot, so callers see later
        /// additions and removals.
        /// </summary>
        public override List<UserScreen> CurrentUserScreens
        {
            get
            {
                return UserScreens;
            }
        }

        /// <summary>
        /// Holds the current selection together with SelectedScreenType and SelectedScreenId;
        /// AddScreen, SwitchToScreen, SwitchToScreenInWE, SetActiveSymbols and
        /// AddCustomDiagramNodeToScreen set all three together. AddSymbolsToSelectedControls and
        /// DeleteCustomDiagramNodeFromScreen read its RegisteredName, so they rely on a screen
        /// having been selected first.
        /// </summary>
        private UserScreen SelectedScreen
        {
            get;
            set;
        }

        public override void RaiseCanExecuteChanged()
        {
        }

        public override void SetApplicationCultureInfo(CultureInfo value)
        {
        }

        public override void InitModule()
        {
        }

        public override UserScreen AddScreen(ScreenType type, string screenHeader = null, XElement screenProperties = null)
        {
            UserScreen screen;

            switch (type)
            {
                case ScreenType.DataScreen:
                    screen = new DataScreenModel();
                    break;
                case ScreenType.KA_Awareness:
                case ScreenType.ATOMIC_Awareness:
                    screen = new KernelAwarenessScreenModel();
                    break;
                case ScreenType.MemoryDump:
                    screen = new MemoryDumpScreenModel();
                    break;
                case ScreenType.OS2_KA_Awareness:
                    screen = new OS2_KAScreen_Model();
                    break;
                case ScreenType.USB_Awareness:
                    screen = new USB_Awareness_Model();
                    break;
                case ScreenType.TCP_IP_Awareness_STR9:
                case ScreenType.TCP_IP_Awareness_LPC24XX:
                    screen = new TCP_IP_Awareness_Model();
                    break;
                case ScreenType.Lib_Awareness:
                    screen = new Lib_Awareness_Model();
                    break;
                case ScreenType.Oscilloscope:
                    screen = new Oscilloscope_Screen_Model();
                    break;
                default:
                    screen = new DataScreenModel();
                    break;
            }

            // Gives the screen a back reference to this dispatcher before any of its own setup
            // runs.
            screen.DocumentReference = this;
            screen.ScreenType = type;
            // The registered name becomes the key for every FindScreen lookup in this class. It is
            // also reused below as the selected id and as the view's Name.
            screen.RegisteredName = NamingService.Register(screen);
            // Only a null header falls back to the screen's own default; an empty string passed by
            // the caller is kept as given.
            screen.ScreenHeader = screenHeader ?? screen.GetScreenHeader();

            // The entry is announced under the registered name and final header before InitScreen
            // runs, so it exists even while the screen is still loading its properties.
            AddScreenInWE(type, screen.RegisteredName, screen.ScreenHeader);
            
            // The callbacks are assigned before InitScreen, so any symbol lookup or diagram call
            // made while the screen initializes from screenProperties already reaches this
            // dispatcher.
            SetScreenDelegates(screen);
            screen.InitScreen(screenProperties);

            // Uses the setting stored by Set_Screens_Layout. Before that method is ever called,
            // this is the default value of SettingsType.
            screen.Set_Screen_Layout(_current_Selected_Interface);
            
            // A newly added screen always becomes the selection, replacing whatever was selected
            // before.
            SelectedScreen = screen;
            SelectedScreenType = type;
            SelectedScreenId = screen.RegisteredName;

            // The screen is added to the list before the control dispatcher hears about it, so
            // FindScreen can already resolve it from here on.
            UserScreens.Add(screen);
            AddScreenToControlDispatcher(screen);
            
            // Naming the view after the registered name ties the WPF element to the same key that
            // FindScreen uses.
            screen.GetScreenView().Name = screen.RegisteredName;

            // The sequence is activation, then Create, then SetActive. Both actions go through
            // SetScreenAction and are dropped if no view host has set Set_ScreenActionCommand.
            screen.On_Activate();
            SetScreenAction(screen.GetScreenView(), ScreenAction.Create);
            SetScreenAction(screen.GetScreenView(), ScreenAction.SetActive);
            return screen;
        }

        /// <summary>
        /// An unknown key does nothing. Otherwise the screen is removed from the list, a matching
        /// remove request goes to the control dispatcher, and the view host receives Delete.
        /// </summary>
        public override void DeleteScreen(string screenKey)
        {
            UserScreen screen = FindScreen(screenKey);
            if (screen != null)
            {
                UserScreens.Remove(screen);
                DeleteScreenFromControlDispatcher(screen);
                SetScreenAction(screen.GetScreenView(), ScreenAction.Delete);
            }
        }

        /// <summary>
        /// Selects the screen and tells the view host to activate its view; an unknown key leaves
        /// the selection unchanged.
        /// </summary>
        public override void SwitchToScreen(string key)
        {
            UserScreen screen = FindScreen(key);
            if (screen == null)
            {
                return;
            }

            SelectedScreen = screen;
            SelectedScreenType = screen.ScreenType;
            SelectedScreenId = screen.RegisteredName;
            SetScreenAction(screen.GetScreenView(), ScreenAction.SetActive);
        }

        /// <summary>
        /// Makes the same selection change as SwitchToScreen, but notifies through
        /// SwitchToScreenInWECommand with the key instead of sending SetActive to the view host.
        /// OnSetActiveScreenCommand uses this path because the view activation already happened
        /// there.
        /// </summary>
        public override void SwitchToScreenInWE(string key)
        {
            UserScreen screen = FindScreen(key);
            if (screen != null)
            {
                SelectedScreen = screen;
                SelectedScreenType = screen.ScreenType;
                SelectedScreenId = screen.RegisteredName;
                SwitchToScreenInWECommand(key);
            }
        }

        /// <summary>
        /// Selects the screen for newKey. Awareness screens (KA, ATOMIC, OS2_KA and both TCP_IP
        /// variants) set their own active id, and every other type is forwarded to
        /// SetActiveSymbolsCommand. For example, a MemoryDump screen passes (oldKey, newKey) on,
        /// while a KA screen never reaches that command; oldKey is used only in that forwarded
        /// case.
        /// </summary>
        public override void SetActiveSymbols(string oldKey, string newKey)
        {
            var screen = FindScreen(newKey);

            if (screen != null)
            {
                SelectedScreen = screen;
                SelectedScreenType = screen.ScreenType;
                SelectedScreenId = screen.RegisteredName;
                
                if (screen.ScreenType == ScreenType.KA_Awareness || screen.ScreenType == ScreenType.ATOMIC_Awareness)
                {
                    KernelAwarenessScreenModel model = screen as KernelAwarenessScreenModel;
                    if (model != null)
                    {
                        model.SetActiveScreenId();
                    }
                }
                else if (screen.ScreenType == ScreenType.OS2_KA_Awareness)
                {
                    var model = screen as OS2_KAScreen_Model;
                    if (model != null)
                    {
                        model.SetActiveScreenId();
                    }
                }
                else if (screen.ScreenType == ScreenType.TCP_IP_Awareness_STR9 ||
                         screen.ScreenType == ScreenType.TCP_IP_Awareness_LPC24XX)
                {
                    var model = (screen as TCP_IP_Awareness_Model);
                    if (model != null)
                    {
                        model.SetActiveScreenId();
                    }
                }
                else
                {
                    SetActiveSymbolsCommand(oldKey, newKey);
                }
            }
        }

        /// <summary>
        /// Returns ScreenType.Undefined when no screen has the key.
        /// </summary>
        public override ScreenType GetScreenType(string key)
        {
            var screen = FindScreen(key);
            var result = ScreenType.Undefined;
            if (screen != null)
            {
                result = screen.ScreenType;
            }

            return result;
        }

        /// <summary>
        /// Forwards to the owner's command; each screen receives this method as its
        /// GetSymbolInformationCommand through SetScreenDelegates.
        /// </summary>
        public override ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return GetSymbolInformationCommand(name, hardCodedSymbol, searchByMemoryAddress);
        }

        /// <summary>
        /// Same forwarding as above, with the device and core selection passed through unchanged.
        /// </summary>
        public override ProbeSymbol GetSymbolInformationCore(string name,
                                                             bool hardCodedSymbol,
                                                             bool searchByMemoryAddress,
                                                             CCES_Device_Id selected_Device,
                                                             CCES_Processor_Id selected_Core)
        {
            return GetSymbolInformationCoreCommand(name, hardCodedSymbol, searchByMemoryAddress, selected_Device, selected_Core);
        }

        /// <summary>
        /// Only calls SetScreenHeaderInView on the screen, and ignores an unknown key.
        /// </summary>
        public override void ChangeScreenHeader(string key, string newHeader)
        {
            var screen = FindScreen(key);
            if (screen != null)
            {
                screen.SetScreenHeaderInView(newHeader);
            }
        }

        /// <summary>
        /// Builds a screens element carrying SelectedScreenId, with one screen child per entry in
        /// list order. For example, a memory dump screen gives a screen element with
        /// ScreenType="MemoryDump" containing the node from its own GetXMLStructure.
        /// XElement.SetAttributeValue writes the enum by name and omits an attribute whose value is
        /// null, so a null SelectedScreenId leaves that attribute out.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            var node = new XElement("screens");

            node.SetAttributeValue("SelectedScreenId", SelectedScreenId);

            foreach (UserScreen screen in UserScreens)
            {
                XElement scrNode = new XElement("screen");
                scrNode.SetAttributeValue("RegisteredName", screen.RegisteredName);
                scrNode.SetAttributeValue("ScreenHeader", screen.ScreenHeader);
                scrNode.SetAttributeValue("ScreenType", screen.ScreenType);

                // Only Oscilloscope, MemoryDump and the KA/ATOMIC awareness screens add their own
                // child XML; every other type is saved with the three attributes alone.
                if (screen.ScreenType == ScreenType.Oscilloscope)
                {
                    var oscope = screen as Oscilloscope_Screen_Model;
                    if (oscope != null)
                    {
                        XElement oscopenode = oscope.GetXmlStructure(fileName, isSaveAsCall);
                        scrNode.Add(oscopenode);
                    }
                }
                else if (screen.ScreenType == ScreenType.MemoryDump)
                {
                    var memdump = screen as MemoryDumpScreenModel;
                    if (memdump != null)
                    {
                        XElement memdumpNode = memdump.GetXMLStructure(fileName, isSaveAsCall);
                        scrNode.Add(memdumpNode);
                    }
                }
                else if (screen.ScreenType == ScreenType.KA_Awareness || screen.ScreenType == ScreenType.ATOMIC_Awareness)
                {
                    var KA_Awareness = screen as KernelAwarenessScreenModel;
                    if (KA_Awareness != null)
                    {
                        XElement KA_AwarenessNode = KA_Awareness.GetXMLStructure(fileName, isSaveAsCall);
                        scrNode.Add(KA_AwarenessNode);
                    }
                }

                node.Add(scrNode);
            }

            return node;
        }

        /// <summary>
        /// Writes the same three attributes as GetXMLStructure but none of the screen-specific
        /// child data.
        /// </summary>
        public override XElement GetExportedScreenData(string screenId, string fileName, bool isSaveAsCall)
        {
            UserScreen screen = FindScreen(screenId);
            
            XElement scrNode = new XElement("screen");
            scrNode.SetAttributeValue("RegisteredName", screen.RegisteredName);
            scrNode.SetAttributeValue("ScreenHeader", screen.ScreenHeader);
            scrNode.SetAttributeValue("ScreenType", screen.ScreenType);

            return scrNode;
        }

        /// <summary>
        /// Hands the connection XML and node mapping to the screen with that id; an unknown id is
        /// ignored.
        /// </summary>
        public override void Load_ScreenObjects(string newScreenId, IEnumerable<XElement> connXML, Dictionary<string, string> nodeRelations, PersistanceOperation operation)
        {
            UserScreen screen = FindScreen(newScreenId);
            if (screen != null)
            {
                screen.Load_ScreenObjects(connXML, nodeRelations, operation);
            }
        }

        public override void SetXMLStructure(XElement node)
        {
        }

        public override UserScreen GetSelectedScreen()
        {
            return SelectedScreen;
        }

        /// <summary>
        /// The setting is stored before the loop, so screens added later receive it even when no
        /// screens exist yet.
        /// </summary>
        public override void Set_Screens_Layout(SettingsType settings)
        {
            _current_Selected_Interface = settings;
            if (CurrentUserScreens != null && CurrentUserScreens.Any())
            {
                foreach (var screen in CurrentUserScreens)
                {
                    screen.Set_Screen_Layout(settings);
                }
            }
        }
        #endregion

        #region Private methods

        private void Init()
        {
            SubscribeToCommands();
        }

        /// <summary>
        /// Returns the first screen whose RegisteredName equals the key by ordinal, case-sensitive
        /// string comparison. It returns null when nothing matches, including for a null key.
        /// </summary>
        private UserScreen FindScreen(string key)
        {
            return UserScreens.FirstOrDefault(addedScreen => addedScreen.RegisteredName.Equals(key));
        }

        /// <summary>
        /// Matches a view back to its screen using object.Equals on the control returned by
        /// GetScreenView.
        /// </summary>
        private UserScreen FindScreen(UserControl value)
        {
            return UserScreens.FirstOrDefault(screen => Equals(screen.GetScreenView(), value));
        }

        /// <summary>
        /// Unsubscribing first leaves exactly one handler registered, even if this method runs more
        /// than once.
        /// </summary>
        private void SubscribeToCommands()
        {
            EventAggregator.Unsubscribe<SetActiveScreenCommand>(OnSetActiveScreenCommand);
            EventAggregator.Subscribe<SetActiveScreenCommand>(OnSetActiveScreenCommand);
        }

        /// <summary>
        /// Handles an activation that starts in the view. Update is enabled on the screen, the
        /// selection and explorer are switched without sending SetActive back to the view host, and
        /// symbols are activated with an empty old key.
        /// </summary>
        private void OnSetActiveScreenCommand(SetActiveScreenCommand command)
        {
            UserScreen screen = FindScreen(command.ScreenView);
            if (screen == null)
            {
                return;
            }

            screen.EnableUpdate();
            SwitchToScreenInWE(screen.RegisteredName);
            SetActiveSymbols(string.Empty, screen.RegisteredName);
        }

        /// <summary>
        /// Picks the remove-free "add" action and payload for the screen's type. All awareness
        /// kinds share the AwarenessScreen property, while oscilloscope and memory dump screens use
        /// their own properties. A DataScreen matches no case, so its request is sent carrying only
        /// the sender id.
        /// </summary>
        private void AddScreenToControlDispatcher(UserScreen screen)
        {
            var request = new ControlDispatcherRequestCommand(WindowDispatcherId);
            switch (screen.ScreenType)
            {
                case ScreenType.KA_Awareness:
                case ScreenType.ATOMIC_Awareness:
                    {
                        var KAAwarenessScreen = screen as KernelAwarenessScreenModel;
                        if (KAAwarenessScreen != null)
                        {
                            request.AwarenessScreen = KAAwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.AddAwarenessScreen;
                        break;
                    }
                case ScreenType.OS2_KA_Awareness:
                    {
                        var OS2_KAAwarenessScreen = screen as OS2_KAScreen_Model;
                        if (OS2_KAAwarenessScreen != null)
                        {
                            request.AwarenessScreen = OS2_KAAwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_OS2_KAcreen;
                        break;
                    }
                case ScreenType.TCP_IP_Awareness_STR9:
                case ScreenType.TCP_IP_Awareness_LPC24XX:
                    {
                        var TCP_IP_AwarenessScreen = screen as TCP_IP_Awareness_Model;
                        if (TCP_IP_AwarenessScreen != null)
                        {
                            request.AwarenessScreen = TCP_IP_AwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_TCP_IP_Screen;
                        break;
                    }
                case ScreenType.USB_Awareness:
                    {
                        var USB_AwarenessScreen = screen as USB_Awareness_Model;
                        if (USB_AwarenessScreen != null)
                            request.AwarenessScreen = USB_AwarenessScreen.ViewModelReference;
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_USB_Screen;
                        break;
                    }
                case ScreenType.Lib_Awareness:
                    {
                        var Lib_AwarenessScreen = screen as Lib_Awareness_Model;
                        if (Lib_AwarenessScreen != null)
                            request.AwarenessScreen = Lib_AwarenessScreen.ViewModelReference;
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_Lib_Screen;
                        break;
                    }
                case ScreenType.Oscilloscope:
                    {
                        var oscilloscope_Screen = screen as Oscilloscope_Screen_Model;
                        if (oscilloscope_Screen != null)
                        {
                            request.Oscilloscope_Screen = oscilloscope_Screen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_Oscilloscope_Screen;
                        break;
                    }
                case ScreenType.MemoryDump:
                    {
                        var MemDump_Screen = screen as MemoryDumpScreenModel;
                        if (MemDump_Screen != null)
                        {
                            request.MemoryDumpScreen = MemDump_Screen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Add_MemoryDump_Screen;
                        break;
                    }
            }

            EventAggregator.SendMessage(request);
        }

        /// <summary>
        /// Mirrors AddScreenToControlDispatcher case by case with the matching remove actions, so
        /// every kind registered on add is unregistered the same way.
        /// </summary>
        private void DeleteScreenFromControlDispatcher(UserScreen screen)
        {
            var request = new ControlDispatcherRequestCommand(WindowDispatcherId);
            switch (screen.ScreenType)
            {
                case ScreenType.KA_Awareness:
                case ScreenType.ATOMIC_Awareness:
                    {
                        var KAAwarenessScreen = screen as KernelAwarenessScreenModel;
                        if (KAAwarenessScreen != null)
                        {
                            request.AwarenessScreen = KAAwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.RemoveAwarenessScreen;
                        break;
                    }
                case ScreenType.OS2_KA_Awareness:
                    {
                        var OS2_KAAwarenessScreen = screen as OS2_KAScreen_Model;
                        if (OS2_KAAwarenessScreen != null)
                        {
                            request.AwarenessScreen = OS2_KAAwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_OS2_KAcreen;
                        break;
                    }
                case ScreenType.TCP_IP_Awareness_STR9:
                case ScreenType.TCP_IP_Awareness_LPC24XX:
                    {
                        var TCP_IP_AwarenessScreen = screen as TCP_IP_Awareness_Model;
                        if (TCP_IP_AwarenessScreen != null)
                        {
                            request.AwarenessScreen = TCP_IP_AwarenessScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_TCP_IP_Screen;
                        break;
                    }
                case ScreenType.USB_Awareness:
                    {
                        var USB_AwarenessScreen = screen as USB_Awareness_Model;
                        if (USB_AwarenessScreen != null)
                            request.AwarenessScreen = USB_AwarenessScreen.ViewModelReference;
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_USB_Screen;
                        break;
                    }
                case ScreenType.Lib_Awareness:
                    {
                        var Lib_AwarenessScreen = screen as Lib_Awareness_Model;
                        if (Lib_AwarenessScreen != null)
                            request.AwarenessScreen = Lib_AwarenessScreen.ViewModelReference;
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_Lib_Screen;
                        break;
                    }
                case ScreenType.Oscilloscope:
                    {
                        var oscilloscope_Screen = screen as Oscilloscope_Screen_Model;
                        if (oscilloscope_Screen != null)
                        {
                            request.Oscilloscope_Screen = oscilloscope_Screen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_Oscilloscope_Screen;
                        break;
                    }
                case ScreenType.MemoryDump:
                    {
                        var MemDumpScreen = screen as MemoryDumpScreenModel;
                        if (MemDumpScreen != null)
                        {
                            request.MemoryDumpScreen = MemDumpScreen.ViewModelReference;
                        }
                        request.Action = ControlDispatcherRequestCommand.CommandAction.Remove_MemoryDump_Screen;
                        break;
                    }
            }

            EventAggregator.SendMessage(request);
        }

        /// <summary>
        /// Passes the view and action to the view host, and does nothing when no host command is
        /// assigned.
        /// </summary>
        private void SetScreenAction(UserControl screen, ScreenAction action)
        {
            Set_ScreenActionCommand?.Invoke(screen, action);
        }

        /// <summary>
        /// Passes the diagram view model on to the owner; screens call this through their
        /// SetActiveDiagramCommand, and it does nothing when no handler is set.
        /// </summary>
        private void SetActiveDiagram(DiagramVM viewModel)
        {
            SetActiveDiagramCommand?.Invoke(viewModel);
        }

        /// <summary>
        /// Hands the screen this dispatcher's services; the commands set on the dispatcher are
        /// read when the screen calls them.
        /// </summary>
        private void SetScreenDelegates(UserScreen screen)
        {
            // The lambda reads SetActiveSymbolsCommand each time it runs, so reassigning the
            // dispatcher's command later also changes what existing screens call.
            screen.SetActiveSymbolsCommand = (oldKey, newKey) => SetActiveSymbolsCommand(oldKey, newKey);
            screen.GetSymbolInformationCommand = GetSymbolInformation;
            screen.GetSymbolInformationCoreCommand = GetSymbolInformationCore;
            screen.SetActiveDiagramCommand = SetActiveDiagram;
            screen.RequestToCustomDiagramNodeCommand = RequestToCustomDiagramNode;
            screen.DeleteNodeFromScreenCommand = DeleteCustomDiagramNodeFromScreen;
            // Uses a null-conditional call, so when no paste handler is assigned, a paste from a
            // screen is ignored.
            screen.Paste_ScreenObjectsCommand = (root, operation, location) => Paste_ScreenObjectsCommand?.Invoke(root, operation, location);
        }

        #endregion
        
        /// <summary>
        /// The screen becomes the selection whatever its type, but only a DataScreenModel receives
        /// the nodes; for other types the nodes are dropped.
        /// </summary>
        public override void AddCustomDiagramNodeToScreen(IEnumerable<CustomDiagramNode> nodes, string screenId, string workspacePath, PersistanceOperation operation)
        {
            var screen = FindScreen(screenId);
            if (screen != null)
            {
                SelectedScreen = screen;
                SelectedScreenType = screen.ScreenType;
                SelectedScreenId = screen.RegisteredName;
                if (SelectedScreenType == ScreenType.DataScreen)
                {
                    if (SelectedScreen is DataScreenModel)
                        (SelectedScreen as DataScreenModel).AddCustomDiagramNodeToScreen(nodes, workspacePath,
                                                                                                 operation);
                }
            }
        }

        /// <summary>
        /// Only screens of type DataScreen have their layout updated from the application state;
        /// every other type is skipped.
        /// </summary>
        public override void UpdateLayout(ApplicationState state)
        {
            var dataScreens = UserScreens.Where(x => x.ScreenType == ScreenType.DataScreen);
            foreach (var screen in dataScreens)
            {
                var dsmodel = screen as DataScreenModel;
                dsmodel?.UpdateLayout(state);
            }
        }

        /// <summary>
        /// Acts only when the selected type is DataScreen, MemoryDump or Oscilloscope. The single
        /// symbol is wrapped in a one-item list and sent with the selected screen's id and type, so
        /// a symbol added while a KA screen is selected produces no request.
        /// </summary>
        public override void AddSymbolsToSelectedControls(ProbeSymbol symbol)
        {
            if (SelectedScreenType == ScreenType.DataScreen || SelectedScreenType == ScreenType.MemoryDump ||
                SelectedScreenType == ScreenType.Oscilloscope)
            {
                var symbols = new List<ProbeSymbol> {symbol};
                var request = new ControlDispatcherRequestCommand(WindowDispatcherId)
                {
                    ScreenId = SelectedScreen.RegisteredName,
                    Symbols = symbols,
                    Action = ControlDispatcherRequestCommand.CommandAction.AddSymbolsRequest,
                    ScreenType = SelectedScreenType
                };

                EventAggregator.SendMessage(request);
            }
        }

        /// <summary>
        /// Screens call this through RequestToCustomDiagramNodeCommand to create a control at the
        /// drop point via PerformCreateControlCommand, and the created node is returned to them.
        /// </summary>
        private CustomDiagramNode RequestToCustomDiagramNode(
            string screenId,
            Point droppedPoint,
            string controlType,
            bool isDrawingShape,
            DrawingRibbonTool drawingRibbonTool,
            string imageExtension,
            BitmapSource imageSource,
            PersistanceOperation operation)
        {
            // The argument order differs from this method's parameters: controlType comes before
            // droppedPoint, and fixed values sit between the point and isDrawingShape.
            var node = PerformCreateControlCommand(
                                                   screenId,
                                                   controlType,
                                                   droppedPoint,
                                                   null,
                                                   false,
                                                   string.Empty,
                                                   false,
                                                   isDrawingShape,
                                                   drawingRibbonTool,
                                                   imageExtension,
                                                   imageSource,
                                                   operation);
            return node;
        }

        /// <summary>
        /// The delete request always targets the currently selected screen's id, not a screen
        /// looked up from the node.
        /// </summary>
        private void DeleteCustomDiagramNodeFromScreen(CustomDiagramNode node)
        {
            var request = new ControlDispatcherRequestCommand(WindowDispatcherId)
            {
                ScreenId = SelectedScreen.RegisteredName,
                Action = ControlDispatcherRequestCommand.CommandAction.DeleteControlRequest,
                Node = node
            };

            EventAggregator.SendMessage(request);
        }
    }
}
