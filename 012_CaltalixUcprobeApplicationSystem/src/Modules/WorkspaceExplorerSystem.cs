/*
 * Connects the workspace explorer's model to the rest of the application. It owns a
 * WorkspaceExplorerModel, exposes its node collection and selection, and hands it delegates so
 * that the model's commands run here. Those commands cover adding, deleting, switching and
 * renaming screens, indenting and outdenting, and import and export. The handlers route requests
 * to ApplicationSystem.ScreensSystem and PersistanceDispatcher. The Can... predicates decide
 * availability from three things: the application state, the count of loaded ELF symbol files, and
 * which screen types already exist. ApplicationSystem must be assigned before any handler or
 * predicate runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.WE.Model;

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    [CLSCompliant(false)]
    public class WorkspaceExplorerSystem : WorkspaceExplorerServices
    {
        public WorkspaceExplorerSystem()
        {
            InitProperties();
        }

        public AppSystem ApplicationSystem { get; set; }
        /// <summary>
        /// Reads through to the model on every access; the collection belongs to the
        /// WorkspaceExplorerModel, not to this class.
        /// </summary>
        public override ObservableCollection<INode> CurrentNodes
        {
            get { return WorkspaceExplorerModel.CurrentNodes; }
        }
        /// <summary>
        /// Selection state lives only in the model; getting or setting it here is the same as doing
        /// so on the model.
        /// </summary>
        public override INode CurrentSelectedNode
        {
            get
            {
                return WorkspaceExplorerModel.CurrentSelectedNode;
            }
            set
            {
                WorkspaceExplorerModel.CurrentSelectedNode = value;
            }
        }
        private WorkspaceExplorerModel WorkspaceExplorerModel { get; set; }
        public override FrameworkElement GetModuleView()
        {
            return WorkspaceExplorerModel.GetModuleView();
        }
        public override void RaiseCanExecuteChanged()
        {
            WorkspaceExplorerModel.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Projects and data nodes can be added only in ConnectedAndClient; every other application
        /// state yields false.
        /// </summary>
        public override bool CanAddProject()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        public override bool CanAddDataNode()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        public override void AddScreen(ScreenType type, String registeredName, String screenHeader)
        {
            WorkspaceExplorerModel.AddScreen(type, registeredName, screenHeader);
        }
        /// <summary>
        /// Only the screen type is chosen here; the registered name and header are passed as null.
        /// </summary>
        public override void AddDataScreen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(ScreenType.DataScreen, null,
                                                      null);
        }
        /// <summary>
        /// Under a Basic license at most one data screen may exist. For example, with one
        /// DataScreen already in CurrentUserScreens, the count is 1, alreadyCreated is false, and
        /// the method returns false even while connected. Other license versions check only the
        /// application state.
        /// </summary>
        public override bool CanAddDataScreen()
        {
            var screenIsCreateable = ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
            if (Infrastructure.License.LicenseDefinitions.LicenseObjects.Version == Infrastructure.License.LicenseDefinitions.Version.Basic)
            {
                var alreadyCreated = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                        screen => screen.ScreenType == ScreenType.DataScreen) == 0;
                return screenIsCreateable && alreadyCreated;
            }
            return screenIsCreateable;
        }
        public override void AddMemoryDumpScreen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(ScreenType.MemoryDumpScreen, null, null);
        }
        public override bool CanAddMemoryDumpScreen()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        /// <summary>
        /// The screen type comes from the caller and is passed to ScreensSystem unchanged.
        /// </summary>
        public override void AddKernelAwarenessScreen(ScreenType type)
        {
            ApplicationSystem.ScreensSystem.AddScreen(type, null, null);
        }
        /// <summary>
        /// Needs three conditions: the ConnectedAndClient state, at least one loaded ELF symbol
        /// file, and no existing screen of either kernel awareness variant. For example, with an
        /// ELF file loaded and a KernelAwarenessScreen_Simple open, noneCreatedYet is false, so the
        /// result is false.
        /// </summary>
        public override bool CanAddKernelAwarenessScreen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var noneCreatedYet = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType == ScreenType.KernelAwarenessScreen || screen.ScreenType == ScreenType.KernelAwarenessScreen_Simple) ==
                                 0;
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & noneCreatedYet;
        }
        public override void AddOS2KernelAwarenessScreen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(ScreenType.OS2KernelAwarenessScreen, null,
                                                      null);
        }
        /// <summary>
        /// Same one-instance rule as kernel awareness, but only the OS2KernelAwarenessScreen type
        /// counts toward the limit.
        /// </summary>
        public override bool CanAddOS2KernelAwarenessScreen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var noneCreatedYet = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType == ScreenType.OS2KernelAwarenessScreen) == 0;
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & noneCreatedYet;
        }
        public override void AddTCP_IP_AwarenessScreen(ScreenType type)
        {
            ApplicationSystem.ScreensSystem.AddScreen(type, null, null);
        }
        /// <summary>
        /// Both the full and the _Simple TCP/IP variant count, so either one blocks adding another.
        /// </summary>
        public override bool CanAddTCP_IP_AwarenessScreen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var noneCreatedYet = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType == ScreenType.TCP_IP_AwarenessScreen || screen.ScreenType == ScreenType.TCP_IP_AwarenessScreen_Simple) == 0;
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & noneCreatedYet;
        }
        public override void AddUSB_AwarenessScreen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(
                ScreenType.USB_AwarenessScreen, null, null);
        }
        /// <summary>
        /// Same rule as the other awareness screens, counting only USB_AwarenessScreen.
        /// </summary>
        public override bool CanAddUSB_AwarenessScreen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var noneCreatedYet = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType == ScreenType.USB_AwarenessScreen) == 0;
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & noneCreatedYet;
        }
        public override void AddLib_AwarenessScreen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(
                ScreenType.Lib_AwarenessScreen, null, null);
        }
        /// <summary>
        /// Same rule as the other awareness screens, counting only Lib_AwarenessScreen.
        /// </summary>
        public override bool CanAddLib_AwarenessScreen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var noneCreatedYet = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType == ScreenType.Lib_AwarenessScreen) == 0;
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & noneCreatedYet;
        }
        /// <summary>
        /// Unlike the other predicates, this one has a side effect: it shows a modal alert
        /// explaining why adding is blocked. The duplicate check takes precedence, so at most one
        /// alert appears per call. The missing-symbol message appears only when no oscilloscope
        /// exists yet. Every call made while either condition holds opens a dialog.
        /// </summary>
        public override bool CanAddOscilloscope_Screen()
        {
            var symbolFileIsLoaded = ApplicationSystem.SymbolBrowserSystem.Get_SymbolFile_Count(FileType.ELF_File) > 0;
            var scrIsAlreadyCreated = ApplicationSystem.ScreensSystem.CurrentUserScreens.Count(
                screen => screen.ScreenType ==
                          ScreenType.OsciloscopeScreen) > 0;
            if (scrIsAlreadyCreated)
            {
                // ShowDialog blocks until the user closes the alert; Owner attaches it to the main
                // window.
                new AlertWindow
                {
                    Owner = Infrastructure.Model.Definitions.MainWindow,
                    Message = "The oscilloscope control is already in the workspace." + "\n" +
                              "µC/Probe allows you to add only one single instance of the oscilloscope control."
                }.ShowDialog();
            }
            else if (!symbolFileIsLoaded)
            {
                new AlertWindow
                {
                    Owner = Infrastructure.Model.Definitions.MainWindow,
                    Message = "Please select the Symbol File from the Symbol Browser before " +
                              "adding the Oscilloscope Screen."
                }.ShowDialog();
            }
            // A disconnected state alone gives false without any alert, since the alerts cover
            // only the duplicate and symbol-file cases.
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient &
                   symbolFileIsLoaded & !scrIsAlreadyCreated;
        }
        public override void AddOscilloscope_Screen()
        {
            ApplicationSystem.ScreensSystem.AddScreen(
                ScreenType.OsciloscopeScreen, null, null);
        }

        /// <summary>
        /// The key is forwarded unchecked; resolving it is left to ScreensSystem.
        /// </summary>
        public override void Delete(String screenKey)
        {
            ApplicationSystem.ScreensSystem.DeleteScreen(screenKey);
        }
        public override bool CanDelete()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        /// <summary>
        /// The import starts from the workspace path currently held by the persistence dispatcher.
        /// </summary>
        public override void ImportScreen()
        {
            String folderPath = ApplicationSystem.PersistanceDispatcher.WorkspacePath;
            ApplicationSystem.PersistanceDispatcher.ImportScreen(folderPath);
        }
        public override void ExportScreen(String screenId)
        {
            ApplicationSystem.PersistanceDispatcher.ExportScreen(screenId, true);
        }
        public override bool CanIndent()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        public override bool CanOutdent()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.ConnectedAndClient;
        }
        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            WorkspaceExplorerModel.SetApplicationCultureInfo(value);
        }
        /// <summary>
        /// The model initializes first and the delegates are assigned afterwards, the reverse of
        /// the toolbox module. The handlers set in InitModelDelegates are therefore not yet in
        /// place while the model's own InitModule runs.
        /// </summary>
        public override void InitModule()
        {
            WorkspaceExplorerModel.InitModule();
            InitModelDelegates(WorkspaceExplorerModel);
        }
        public override void UpdateLayout(ApplicationState state)
        {
            WorkspaceExplorerModel.UpdateLayout(state);
        }
        /// <summary>
        /// After the switch, ApplicationSystem is asked to raise can-execute changes across
        /// modules. This matters because predicates here depend on the current screens and state.
        /// </summary>
        public override void SwitchToScreen(String key)
        {
            ApplicationSystem.ScreensSystem.SwitchToScreen(key);
            ApplicationSystem.RaiseCanExecuteChangeInModules();
        }
        /// <summary>
        /// Unlike SwitchToScreen, this touches only the explorer model and does not call
        /// ScreensSystem.
        /// </summary>
        public override void SwitchToScreenInWe(string key)
        {
            WorkspaceExplorerModel.SwitchToScreenInWe(key);
        }
        public override void ChangeScreenHeader(String key, String newHeader)
        {
            ApplicationSystem.ScreensSystem.ChangeScreenHeader(key, newHeader);
        }
        /// <summary>
        /// Building and restoring the explorer's XML structure is left entirely to the model.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            return WorkspaceExplorerModel.GetXMLStructure(fileName, isSaveAsCall);
        }
        public override void SetXMLStructure(XElement node)
        {
            WorkspaceExplorerModel.SetXMLStructure(node);
        }

        public override void InitDefaultWorkspace()
        {
            WorkspaceExplorerModel.InitDefaultWorkspace();
        }

        private void InitProperties()
        {
            WorkspaceExplorerModel = new WorkspaceExplorerModel();
        }

        /// <summary>
        /// Typed as the services base, so this sets the command delegate properties declared there.
        /// Each model command then calls back into this object, which reaches ScreensSystem,
        /// SymbolBrowserSystem and PersistanceDispatcher through ApplicationSystem.
        /// </summary>
        private void InitModelDelegates(WorkspaceExplorerServices model)
        {
            model.CanAddProjectCommand = CanAddProject;
            model.CanAddDataNodeCommand = CanAddDataNode;
            model.AddDataScreenCommand = AddDataScreen;
            model.CanAddDataScreenCommand = CanAddDataScreen;
            model.AddMemoryDumpScreenCommand = AddMemoryDumpScreen;
            model.CanAddMemoryDumpScreenCommand = CanAddMemoryDumpScreen;
            model.AddKernelAwarenessScreenCommand = AddKernelAwarenessScreen;
            model.CanAddKernelAwarenessScreenCommand = CanAddKernelAwarenessScreen;
            model.AddOS2KernelAwarenessScreenCommand = AddOS2KernelAwarenessScreen;
            model.CanAddOS2KernelAwarenessScreenCommand = CanAddOS2KernelAwarenessScreen;
            // The TCP/IP, Lib and USB command properties use shorter names than the methods they
            // point to, for example Add_TCP_IP_ScreenCommand maps to AddTCP_IP_AwarenessScreen.
            model.Add_TCP_IP_ScreenCommand = AddTCP_IP_AwarenessScreen;
            model.CanAdd_TCP_IP_ScreenCommand = CanAddTCP_IP_AwarenessScreen;
            model.AddLibScreenCommand = AddLib_AwarenessScreen;
            model.CanAddLibScreenCommand = CanAddLib_AwarenessScreen;
            model.AddUSBScreenCommand = AddUSB_AwarenessScreen;
            model.CanAddUSBScreenCommand = CanAddUSB_AwarenessScreen;
            model.AddOscilloscope_ScreenCommand = AddOscilloscope_Screen;
            model.CanAddOscilloscope_ScreenCommand = CanAddOscilloscope_Screen;
            model.DeleteCommand = Delete;
            model.CanDeleteCommand = CanDelete;
            model.SwitchToScreenCommand = SwitchToScreen;
            model.ChangeScreenHeaderCommand = ChangeScreenHeader;
            model.CanOutdentCommand = CanOutdent;
            model.CanIndentCommand = CanIndent;
            model.ImportScreenCommand = ImportScreen;
            model.ExportScreenCommand = ExportScreen;
        }
    }
}
