/*
 * Wraps a WindowDispatcher model, created in the constructor, and exposes it to the rest of the
 * application as the screens service. Most calls are forwarded straight to the model. AddScreen
 * and DeleteScreen run the model call on the main window's dispatcher thread. InitModule must run
 * before the model's callbacks work, because it hands the model delegates that reach back into
 * this class and into other modules through ApplicationSystem. ApplicationSystem has to be
 * assigned before any method or delegate that reaches another module is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Screens;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    [CLSCompliant(false)]
    public class ScreensSystem : ScreensServices
    {
        #region - Constructors -

        public ScreensSystem()
        {
            InitProperties();
        }

        #endregion - Constructors -


        #region - Public Properties -

        /// <summary>
        /// Nothing in this class assigns it, so it must be set from outside before DeleteScreen,
        /// SwitchToScreenInWE, SetActiveSymbols, the symbol lookups or any model delegate is used.
        /// </summary>
        public AppSystem ApplicationSystem { get; set; }

        #endregion - Public Properties -


        #region - Overridable Properties -

        public ScreenType SelectedScreenType 
        {
            get { return ScreensModel.SelectedScreenType; }
        }

        public string SelectedScreenId
        {
            get { return ScreensModel.SelectedScreenId; }
        }

        /// <summary>
        /// Reads the model's UserScreens on every access, so callers see the model's list as it
        /// stands at that moment.
        /// </summary>
        public override List<UserScreen> CurrentUserScreens 
        {
            get { return ScreensModel.UserScreens; }
        }

        #endregion - Overridable Properties -


        #region - Private Properties

        /// <summary>
        /// Assigned once in the constructor, so it is non-null for every method of this class.
        /// </summary>
        private IWindowDispatcher ScreensModel { get; set; }

        #endregion - Private Properties -


        #region - Public Methods -

        /// <summary>
        /// Takes the first ObjectExplorer screen in list order. For screens [Spreadsheet "S1",
        /// ObjectExplorer "O1", ObjectExplorer "O2"] it returns "O1". With no ObjectExplorer screen
        /// it returns an empty string, not null.
        /// </summary>
        public string GetFirstScreenUniqueId()
        {
            var model = CurrentUserScreens.FirstOrDefault(s => s.ScreenType == ScreenType.ObjectExplorer);
            if(model == null)
            {
                return string.Empty;
            }

            return model.RegisteredName;
        }

        /// <summary>
        /// Forwards only when screenId matches a registered screen. An unknown id returns silently
        /// and adds nothing.
        /// </summary>
        public override void AddCustomDiagramNodeToScreen(IEnumerable<CustomDiagramNode> nodes, string screenId, string workspacePath, PersistanceOperation operation)
        {
            var screen = FindScreen(screenId);
            
            if (screen == null)
            {
                return;
            }

            ScreensModel.AddCustomDiagramNodeToScreen(nodes, screenId, workspacePath, operation);
        }

        private UserScreen FindScreen(string key)
        {
            // string.Equals(string) compares ordinally and is case-sensitive, so "Screen1" does
            // not match "screen1", and a null key matches nothing.
            return ScreensModel.UserScreens.FirstOrDefault(addedScreen => addedScreen.RegisteredName.Equals(key));
        }  
        #endregion - Public Method -


        #region - Overridable Methods -

        public override void RaiseCanExecuteChanged()
        {
            ScreensModel.RaiseCanExecuteChanged();
        }

        public override void SetApplicationCultureInfo(CultureInfo value)
        {
            ScreensModel.SetApplicationCultureInfo(value);
        }

        /// <summary>
        /// The model is initialised first and only then given its delegates, so none of the
        /// delegates set here exist while the model's own InitModule runs.
        /// </summary>
        public override void InitModule()
        {
            ScreensModel.InitModule();
            InitModelDelegates(ScreensModel);
        }

        public override void UpdateLayout(ApplicationState state)
        {
            ScreensModel.UpdateLayout(state);
        }

        /// <summary>
        /// Dispatcher.Invoke blocks until the lambda has run on the UI thread, so result is already
        /// assigned when it is returned. If there is no main window, no screen is added and null is
        /// returned.
        /// </summary>
        public override UserScreen AddScreen(ScreenType type, string screenHeader = null, XElement screenProperties = null)
        {
            UserScreen result = null;

            if (Definitions.MainWindow != null)
            {
                Definitions.MainWindow.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        result = ScreensModel.AddScreen(type, screenHeader, screenProperties);
                    }));
            }

            return result; 
        }

        public override void DeleteScreen(string screenKey)
        {
            // Because Invoke is synchronous, the model has already removed the screen before the
            // control dispatcher deletes that screen's nodes.
            Definitions.MainWindow.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ScreensModel.DeleteScreen(screenKey);
                }));
            
            ApplicationSystem.ControlDispatcher.DeleteNodesFromDeletedScreen(screenKey);
        }

        public override void SwitchToScreen(string key)
        {
            ScreensModel.SwitchToScreen(key);
        }

        public override void SwitchToScreenInWE(string key)
        {
            ApplicationSystem.WExplorerSystem.SwitchToScreenInWe(key);
            // Refreshes command availability in every module so that commands reflect the screen
            // just selected in the workspace explorer.
            ApplicationSystem.RaiseCanExecuteChangeInModules();
        }

        public override void SetActiveSymbols(string oldKey, string newKey)
        {
            // Controls are always told about the new active screen, even when the symbol list
            // below is left unchanged.
            var screenType = GetScreenType(newKey);
            ApplicationSystem.ControlDispatcher.SetActiveScreenInControls(screenType, newKey);

            var keys = new List<string>();

            // The symbols dispatcher is updated only when the key really changes and the old key
            // is currently active. Otherwise its active list is left as it is.
            if (!oldKey.Equals(newKey) && ApplicationSystem.SymbolsDispatcher.CurrentActiveScreens.Contains(oldKey))
            {
                // Rebuilds the list in its original order, putting newKey in place of each
                // occurrence of oldKey. With active ["A","B","C"], oldKey "B" and newKey "D", the
                // result is ["A","D","C"].
                foreach (var k in ApplicationSystem.SymbolsDispatcher.CurrentActiveScreens)
                {
                    if (k.Equals(oldKey))
                    {
                        keys.Add(newKey);
                    }
                    else
                    {
                        keys.Add(k);
                    }
                }

                ApplicationSystem.SymbolsDispatcher.SetActiveSymbols(keys);
            }
        }

        public override ScreenType GetScreenType(string key)
        {
            return ScreensModel.GetScreenType(key);
        }

        public override ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol, bool searchByMemoryAddress)
        {
            return ApplicationSystem.SymbolBrowserSystem.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress);
        }

        public override ProbeSymbol GetSymbolInformationCore(string name, bool hardCodedSymbol, bool searchByMemoryAddress, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core)
        {
            return ApplicationSystem.SymbolBrowserSystem.GetSymbolInformationCore(name, hardCodedSymbol, searchByMemoryAddress, selected_Device, selected_Core);
        }

        public override void ChangeScreenHeader(string key, string newHeader)
        {
            ScreensModel.ChangeScreenHeader(key, newHeader);
        }

        public override void AddSymbolsToSelectedControls(ProbeSymbol symbol)
        {
            ScreensModel.AddSymbolsToSelectedControls(symbol);
        }

        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            return ScreensModel.GetXMLStructure(fileName, isSaveAsCall);
        }

        public override void SetXMLStructure(XElement node)
        {
            ScreensModel.SetXMLStructure(node);
        }

        public override UserScreen GetSelectedScreen()
        {
            return ScreensModel.GetSelectedScreen();
        }

        public override void Set_Screens_Layout(SettingsType settings)
        {
            ScreensModel.Set_Screens_Layout(settings);
        }

        #endregion - Overridable Methods -


        /// <summary>
        /// Internal, so only code in this assembly can load screen objects directly into the model.
        /// </summary>
        internal void Load_ScreenObjects(string newScreenId, IEnumerable<XElement> connXML, Dictionary<string, string> nodeRelations, PersistanceOperation operation)
        {
            ScreensModel.Load_ScreenObjects(newScreenId, connXML, nodeRelations, operation);
        }

        internal XElement GetExportedScreenData(string screenId, string fileName, bool isSaveAsCall)
        {
            return ScreensModel.GetExportedScreenData(screenId, fileName, isSaveAsCall);
        }

        #region - Private Methods -

        private void InitProperties()
        {
            // Creates the model without initialising it. Initialisation waits for InitModule.
            ScreensModel = new WindowDispatcher();
        }

        /// <summary>
        /// Hands the model this facade's answers and the other modules' actions. The lambdas look
        /// the modules up when called, so modules created after this one are reached too.
        /// </summary>
        private void InitModelDelegates(IWindowDispatcher model)
        {
            model.SwitchToScreenInWECommand = SwitchToScreenInWE;
            model.GetSymbolInformationCommand = GetSymbolInformation;
            model.GetSymbolInformationCoreCommand = GetSymbolInformationCore;
            model.SetActiveSymbolsCommand = SetActiveSymbols;
            model.SetActiveDiagramCommand = viewModel => ApplicationSystem.MenuToolbarSystem.SetActiveDiagram(viewModel);
            model.Paste_ScreenObjectsCommand = (root, operation, location) => ApplicationSystem.PersistanceDispatcher.Paste_ScreenObjects(root, operation, location);
            model.Set_ScreenActionCommand = (screen, action) => ApplicationSystem.ShellViewModel.Set_ScreenAction(screen, action);
            model.AddScreenInWE = (type, registeredName, screenHeader) => ApplicationSystem.WExplorerSystem.AddScreen(type, registeredName, screenHeader);
            // All twelve arguments are passed through unchanged and in the same order to the
            // control dispatcher.
            model.PerformCreateControlCommand = (screenId, controlType, droppedPoint, properties, isCopy, workspacePath, isOldSpreadsheetScreen,
                                                 isDrawingShape, drawingRibbonTool, imageExtension, imageSource, operation) =>
                ApplicationSystem.ControlDispatcher.PerformCreateControlAction(screenId, controlType, droppedPoint, properties, isCopy, workspacePath,
                    isOldSpreadsheetScreen, isDrawingShape, drawingRibbonTool, imageExtension, imageSource, operation);
        }

        #endregion - Private Methods -
    }
}
