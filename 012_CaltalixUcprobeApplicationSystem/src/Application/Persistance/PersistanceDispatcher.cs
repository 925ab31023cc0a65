using System;
using System.Collections.Generic; 
using System.Linq; 
using System.Text.RegularExpressions;
using System.Xml.Linq; 
using System.Collections.ObjectModel; 
using System.Xml;
using System.IO; 
using Caltalix.Ucprobe.ApplicationSystem.Shell.ViewModel; 
using Caltalix.Ucprobe.Infrastructure; 
using Caltalix.Ucprobe.Infrastructure.Model; 
using Caltalix.Ucprobe.Infrastructure.View.Diagram; 
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Interfaces; 
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules; 
using Caltalix.Ucprobe.Infrastructure.View.Screen; 
using Microsoft.Win32;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using System.IO.Compression;
using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces; 
using Caltalix.Ucprobe.Infrastructure.Model.WE; 
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Common; 
using Caltalix.Ucprobe.Common.Definitions;
using System.Diagnostics;
using System.Windows; 
using System.Windows.Media.Imaging;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General; 
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using System.ComponentModel;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions; 
namespace Caltalix.Ucprobe.ApplicationSystem.Application.Persistance
{
    /// <summary>
    /// PersistantDispatcher saves and loads the workspace data
    /// (symbol browser, screens, nodes, workspace explorer and settings).
    /// </summary>
    public sealed class PersistanceDispatcher
    {
        private const string EventAggregatorRequesterId = "PersistanceDispatcher";
        /// <summary>
        /// Represents the supported file formats.
        /// </summary>
        private const string SupportedFileFormats = "uC/Probe Screen (*.scrx)|*.scrx";

        #region Common data structures
        /// <summary>
        /// Old screen Id VS new screen Id. (Use for Node reconstruction)
        /// </summary>
        private Dictionary<string, string> screens;
        /// <summary>
        /// Screen relations. eg. Screen_1 Id has Node_1 -> ScreenOldNodeRelation
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> nodes;
        /// <summary>
        /// Represents workspace explorer node.
        /// </summary>
        private ObservableCollection<INode> workspaceExplorer;
        /// <summary>
        /// Keep tracks of spreadsheet windows (from previous versions of ucprobe) 
        /// to be converted 
        /// </summary>
        private List<XElement> _oldSpreadsheetWindowsToConvertInNodes;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistanceDispatcher"/> class.
        /// </summary>
        public PersistanceDispatcher()
        {
            IsWorkspaceSaved = false;
            WorkspacePath = String.Empty; 
            InitProperties();
        }

        #endregion


        public AppSystem ApplicationSystem { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is workspace saved.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is workspace saved; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkspaceSaved { get; set; }

        /// <summary>
        /// Gets or sets the workspace path.
        /// </summary>
        /// <value>The workspace path.</value>
        public string WorkspacePath { get; set; }

        /// <summary>
        /// Get ot sets workspace xml node
        /// </summary>
        /// <value>The workspace node.</value>
        private XElement WorkspaceNode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [workspace needs to be saved].
        /// </summary>
        /// <value><c>true</c> if [workspace needs to be saved]; otherwise, <c>false</c>.</value>
        public bool WorkspaceNeedsToBeSaved { get; set; }

        #region Meat and potatoes
        /// <summary>
        /// Saves the specified xdoc.
        /// </summary>
        internal void Save(string fileName, bool isSaveAsCall, bool isInFullScreenMode)
        {
            XDocument xdoc = new XDocument();
            XElement workspace = new XElement("workspace");

            xdoc.Add(workspace);

            // All sections are built in memory first. The file is touched only after every section
            // has been produced, so an exception here leaves the existing file unchanged.
            SaveSymbolBrowser(workspace, fileName, isSaveAsCall);
            SaveScreens(workspace, fileName, isSaveAsCall);
            SaveNodes(workspace, fileName, isSaveAsCall);
            SaveScreensObjects(workspace, fileName, isSaveAsCall);
            SaveWorkspaceExplorer(workspace, fileName, isSaveAsCall);
            SaveGeneralSettings(workspace, fileName, isSaveAsCall, isInFullScreenMode); 
            //Added to fix "read only issue"  
            if (File.Exists(fileName) && 
                ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
            {
                File.SetAttributes(fileName,FileAttributes.Normal); 
            }

            xdoc.Save(fileName);

            // The saved and dirty flags and the path are updated only after the write succeeds.
            IsWorkspaceSaved = true;
            WorkspaceNeedsToBeSaved = false;
            WorkspacePath = fileName; 

        }

        /// <summary>
        /// Loads the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        internal void Load(string fileName) 
        {
            try
            { 
                XDocument xdoc = LoadXmlDocument(fileName);
 
                screens = new Dictionary<string, string>(); //oldScreenId, newScreenId 
                nodes = new Dictionary<string, Dictionary<string, string>>(); //screenId to write node on, relations of oldNodeId and NewNodeId
                workspaceExplorer = new ObservableCollection<INode>(); 

                _oldSpreadsheetWindowsToConvertInNodes = new List<XElement>(); 

                WorkspacePath = fileName; 
                WorkspaceNode = xdoc.Element("workspace"); 
                
                // Docking events are switched off while many screens are created and re-enabled at
                // the end, or in the catch below when a step throws.
                ApplicationSystem.ShellViewModel.DisableDockingRelatedEvents(); 
                ApplicationSystem.SetBusyIndicator("Loading Workspace", true, 0.0);
                // The list was created just above, so it is already empty here. It fills during
                // LoadScreens and empties during LoadNodes.
                _oldSpreadsheetWindowsToConvertInNodes.Clear(); 
                ReportProgress(0, "Loading Symbol Browser");
                LoadSymbolBrowser(WorkspaceNode, WorkspacePath);
                ReportProgress(20, "Loading Screens");
                LoadScreens(WorkspaceNode, WorkspacePath, true);
                ReportProgress(40, "Loading Workspace Explorer");
                // This step must run after LoadScreens. Screen entries in the explorer take their
                // UniqueID from the screens map, and a missing old id throws.
                LoadWorkspaceExplorer(WorkspaceNode);
                ReportProgress(60, "Loading Settings");
                // The screens map is passed so the layout settings can translate the saved screen
                // ids to the ids created during this load.
                LoadGeneralSettings(WorkspaceNode, WorkspacePath,screens);
                ReportProgress(80, "Loading Components"); 
                // This step must run after LoadScreens, because each node's ScreenId is looked up
                // in the old-to-new screen map. Spreadsheet windows collected while loading
                // screens are also turned into nodes here. The false flag keeps the node set that
                // LoadScreens already cleared through DeleteCurrentScreens.
                LoadNodes(WorkspaceNode, WorkspacePath, false, true, PersistanceOperation.Load); 
                // This step must run after LoadNodes. Connectors refer to old node ids, and they
                // are resolved through the map that LoadNodes fills for each new screen id.
                Load_ScreenObjects(WorkspaceNode, false,PersistanceOperation.Load);

                ApplicationSystem.RaiseCanExecuteChangeInModules();
                ApplicationSystem.SetBusyIndicator(string.Empty, false, 100.0);
                WorkspaceNeedsToBeSaved = false; 
                ApplicationSystem.ShellViewModel.EnableDockingRelatedEvents(); 
                IsWorkspaceSaved = true;
            }
            catch (Exception ex)
            {
                // A partial load leaves whatever screens and nodes were already created. The busy
                // indicator and docking events are given back, and outside the debugger the user
                // is told that the load failed.
                ApplicationSystem.SetBusyIndicator(string.Empty, false, 100.0);
                ApplicationSystem.ShellViewModel.EnableDockingRelatedEvents();
                if (Debugger.IsAttached)
                {
                    throw (ex);
                }
                MessageBox.Show(ex.Message, "Open Workspace", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Common methods
        /// <summary>
        /// Deletes the current screens.
        /// </summary>
        internal void DeleteCurrentScreens()
        {
            // The screens are copied to a separate list, so deleting does not change the sequence
            // being enumerated.
            List<UserScreen> screenList = new List<UserScreen>(this.ApplicationSystem.ScreensSystem.CurrentUserScreens);
            foreach (UserScreen userScreen in screenList)
            {
                this.ApplicationSystem.ScreensSystem.DeleteScreen(userScreen.RegisteredName);
            }
        }

        /// <summary>
        /// Deletes the current workspace explorer.
        /// </summary>
        internal void DeleteCurrentWorkspaceExplorer()
        {
            this.ApplicationSystem.WExplorerSystem.CurrentNodes.Clear();
            this.ApplicationSystem.WExplorerSystem.CurrentSelectedNode = null;
        }

        /// <summary>
        /// Deletes the current symbol browser.
        /// </summary>
        internal void DeleteCurrentSymbolBrowser()
        {
            this.ApplicationSystem.SymbolBrowserSystem.Clear_SymbolBrowser();
        }

        /// <summary>
        /// Creates an empty uCProbe Screen workspace file.
        /// It also saves the workspace.
        /// </summary>
        internal Boolean Create_New_Workspace (string workspace_Path,bool isInFullScreenMode) 
        {

            try 
            {
                FileInfo tmpfile = new FileInfo(workspace_Path);
                // The comparison is case-sensitive, so ".WSPX" is rejected. Any exception thrown
                // while saving also returns false.
                if( tmpfile.Extension.Equals(".wspx") )
                {
                    Save(workspace_Path,true, isInFullScreenMode);
                    return true;
                }


            }
            catch 
            {
            }
                
            return false; 
        }

        /// <summary>
        /// Deletes the current nodes.
        /// </summary>
        internal void DeleteCurrentNodes()
        {
            this.ApplicationSystem.ControlDispatcher.Nodes.Clear();
        }

        #endregion Common methods

        #region Import/Export
        /// <summary>
        /// Imports the screen.
        /// </summary>
        /// <param name="workspacePath">The workspace path.</param>
        internal void ImportScreen(string workspacePath)
        {
            //1. OpenFileDialog
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Filter = SupportedFileFormats,
                Title = "Import Screen ..."
            };

            if(dialog.ShowDialog(Definitions.MainWindow) != true)
            {
                return;
            }

            string fileName = dialog.FileName; 

            LoadImportedScreen(fileName, workspacePath); 

        }

        /// <summary>
        /// Exports the screen.
        /// </summary>
        /// <param name="screenId">The screen id.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        internal void ExportScreen(string screenId, bool isSaveAsCall)
        {
            //1. SaveFileDialog
            SaveFileDialog dialog = new SaveFileDialog()
            {
                Filter = SupportedFileFormats,
                Title = "Export Screen ..."
            };

            if (dialog.ShowDialog(Definitions.MainWindow) != true)
            {
                return;
            }

            string fileName = dialog.FileName;
            XElement rootElement = new XElement("exportedScreen");

            // The screen data is always requested with isSaveAsCall set to true, whatever the
            // caller passed. Nodes and screen objects use the caller's value.
            ExportScreenToFile(screenId, rootElement, fileName, true);
            ExportNodesToFile(screenId, rootElement, fileName, isSaveAsCall); 
            ExportScreenObjectsToFile(screenId, rootElement, fileName, isSaveAsCall);

            if (File.Exists(fileName) &&
                ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
            }

            rootElement.Save(fileName, SaveOptions.None); 
        }
        #endregion 

        #region Meat and Potatoes


        /// <summary>
        /// Initiales the properties.
        /// </summary>
        private void InitProperties()
        {
            WorkspaceNeedsToBeSaved = false; 
            SubscribeToCommands();             
        }

        /// <summary>
        /// Subscribes to the commands.
        /// </summary>
        private void SubscribeToCommands()
        {
            // Unsubscribing first keeps a single subscription even if this runs more than once.
            Definitions.EventAggregator.Unsubscribe<NotifyWorkspaceChangedCommand>(OnNotifyWorkspaceChangedCommand);
            Definitions.EventAggregator.Subscribe<NotifyWorkspaceChangedCommand>(OnNotifyWorkspaceChangedCommand); 
        }

        private void OnNotifyWorkspaceChangedCommand(NotifyWorkspaceChangedCommand command)
        {
            WorkspaceNeedsToBeSaved = true; 
        }

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <param name="message">The message.</param>
        private void ReportProgress(int progress, string message)
        {
            // The int goes through an invariant string and back to a double, so the value passed
            // equals the progress as a double. For example, 40 becomes 40.0.
            ApplicationSystem.SetBusyIndicator(message, true, double.Parse(progress.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loads an xml document without resolving external entities.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private static XDocument LoadXmlDocument(string fileName)
        {
            // DTD processing is prohibited and no resolver is set, so external entities are never
            // fetched. A file that contains a DOCTYPE throws XmlException.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = true;

            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Loads the symbol browser.
        /// </summary>
        private void LoadSymbolBrowser(XElement workspace, string workspaceFilePath)
        {
            XElement symbolBrowser = workspace.Element("symbolbrowser");
            // The symbolbrowser and symbolfiles elements are required, because a missing one
            // throws NullReferenceException. Elements never returns null, so the check below
            // always passes.
            IEnumerable<XElement> symbolFile = symbolBrowser.Element("symbolfiles").Elements("symbolfile");

            DeleteCurrentSymbolBrowser();

            if (symbolFile != null) 
            {
                foreach (XElement symbol in symbolFile)
                {
                    string filepath = symbol.Attribute("Filepath").Value;
                    XAttribute isExternallyAdded = symbol.Attribute("ExternallyAdded"); 
                    XAttribute cpuID = symbol.Attribute("Core_Identifier");
                    XAttribute deviceId = symbol.Attribute("Device_Identifier"); 
                    XAttribute fileType = symbol.Attribute("FileType");
                    
                    CCES_Processor_Id coreId = CCES_Processor_Id.Core0;
                    CCES_Device_Id deviceIdEnum = CCES_Device_Id.No_Device; 
                    FileExtensions.FileType storedFileType = FileExtensions.FileType.ELF_File;
                    bool externallyAdded = false; 

                    if (isExternallyAdded != null)
                    {
                        externallyAdded = Boolean.Parse(isExternallyAdded.Value); 
                    }

                    if (cpuID != null)
                    {
                        // An unknown core identifier throws. By contrast, an unknown device
                        // identifier falls back to No_Device.
                        coreId = (CCES_Processor_Id)Enum.Parse(typeof(CCES_Processor_Id), cpuID.Value, true); 
                    }
                    
                    CCES_Device_Id id; 
                    if (deviceId != null && Enum.TryParse<CCES_Device_Id>(deviceId.Value, true, out id))
                    {
                        deviceIdEnum = id; 
                    }

                    if (fileType != null && !string.IsNullOrEmpty(fileType.Value))
                    {
                        // TryParse sets the out value to default(FileType), the first type, when it
                        // fails.
                        Enum.TryParse<FileExtensions.FileType>(fileType.Value, out storedFileType); 
                    }

                    if (!String.IsNullOrEmpty(filepath))
                    {
                        // The old folder prefix is rewritten, and a chip definition file's
                        // pseudo-path is kept as it is, so that it matches the generated chip
                        // definition files branch in AddSavedSymbolFilePath. Other paths are made
                        // absolute against the workspace's folder.
                        if (filepath.StartsWith("ddf's converted"))
                        {
                            filepath = filepath.Replace("ddf's converted", "Chip Definition Files");
                        }
                        string filePath = Regex.Match(filepath, "(?i)^chip definition files").Success ? filepath : Definitions.ToAbsolutePath(workspaceFilePath, filepath);
                        AddSavedSymbolFilePath(filePath, workspaceFilePath, externallyAdded,coreId,deviceIdEnum,storedFileType);

                    }

                }

                // Custom symbols are read after the symbol files are added, and the lookup
                // callback is passed to resolve them.
                var customSymbols = symbolBrowser.Element("customSymbols");
                if (customSymbols != null)
                {
                    var allChildren = customSymbols.Elements("symbol");
                    if (allChildren != null)
                    {
                        ApplicationSystem.SymbolBrowserSystem.Add_CustomSymbolsToSB(allChildren, ApplicationSystem.SymbolBrowserSystem.GetSymbolInformation); 
                    }

                }
            }
        }

        /// <summary>
        /// Adds the saved symbol file path.
        /// </summary>
        private void AddSavedSymbolFilePath(string symbolFilePath, string workspaceFilePath, bool externallyAdded, CCES_Processor_Id coreId, 
            CCES_Device_Id deviceId, FileExtensions.FileType file_type)
        {
            // Order of attempts: the file at the absolute path, then a generated chip definition
            // file by its prefix, then a relative location. If all of these fail, the user is
            // asked to locate the file.
            if (File.Exists(symbolFilePath))
            {
                if (!externallyAdded)
                {
                    ApplicationSystem.SymbolBrowserSystem.Add_SymbolFile(file_type, symbolFilePath, false,false, coreId, true, false, "", deviceId);
                }
                else
                {
                    // Externally added entries are reopened as a uVision project rather than added
                    // as a symbol file.
                    ApplicationSystem.MenuToolbarSystem.Load_uVisionProject(symbolFilePath,false);                    
                }

            }

            //if file is a generated uCProbe Symbol File
            else if (Regex.Match(symbolFilePath ?? "", "(?i)^chip definition files").Success)
            {
                ApplicationSystem.SymbolBrowserSystem.Add_Saved_CDF_File(symbolFilePath);  
            }

            else   
            {
                //we need to find the file.
                string relativePath;
                if (Definitions.GetRelativePathToLookAt(symbolFilePath, workspaceFilePath, out relativePath))
                {
                    if (File.Exists(relativePath))
                    {
                        // The fallback location is added without the device id, so it uses
                        // whatever default Add_SymbolFile applies.
                        ApplicationSystem.SymbolBrowserSystem.Add_SymbolFile(file_type, relativePath, false,false, coreId, true);
                    }
                    else
                    {
                        ShowMissingWindow(symbolFilePath, workspaceFilePath, relativePath);
                    }
                }
                else
                {
                    ShowMissingWindow(symbolFilePath,workspaceFilePath, relativePath); 
                }
            }
        }

        /// <summary>
        /// Shows the missing window.
        /// </summary>
        /// <param name="symbolFilePath">The symbol file path.</param>
        /// <param name="workspaceFilePath">The workspace file path.</param>
        /// <param name="fileToLook">The file to look.</param>
        private void ShowMissingWindow(string symbolFilePath, string workspaceFilePath, string fileToLook)
        {
            // Invoke runs synchronously on the main window's dispatcher, and ShowDialog blocks
            // until the dialog closes. Loading therefore waits for the user.
            Definitions.MainWindow.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        Window dialog = new Caltalix.Ucprobe.Common.Dialogs.MissingFileWindow(symbolFilePath, workspaceFilePath, fileToLook, true);
                        dialog.Topmost = true;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen; 
                        dialog.Closed += new EventHandler(MissingWindow_Closed);
                        dialog.ShowDialog(); 
                    })); 

        }

#region Callbacks

        /// <summary>
        /// Missings the window_ closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Handled event.</param>
        private void MissingWindow_Closed(object sender, EventArgs e)
        {
            var missingFileWindow = sender as Caltalix.Ucprobe.Common.Dialogs.MissingFileWindow;
            if(missingFileWindow != null)
            {
                if(missingFileWindow.Result != Caltalix.Ucprobe.Common.ConfirmWindow.WindowResult.Yes)
                {
                    return;
                }

                var fileToImport = missingFileWindow.SelectedFileToOpen;

                if(!String.IsNullOrEmpty(fileToImport))
                {                    
                    // A file the user picks is always added as an ELF symbol file with the first
                    // core. The core and device stored in the workspace are not applied.
                    ApplicationSystem.SymbolBrowserSystem.Add_SymbolFile(FileExtensions.FileType.ELF_File, fileToImport ,false, false, CCES_Processor_Id.Core0, true);
                }
            }
        }

#endregion



        /// <summary>
        /// To the XML reader.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private XmlReader ToXmlReader(string value)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            // A null value returns null, not a reader.
            if (value == null) { return null; }

            XmlReader reader = XmlReader.Create(new StringReader(value), settings);
            // The reader is moved to the first node of the fragment. The caller owns the reader
            // and must dispose it.
            reader.Read();

            return reader;
        }

        /// <summary>
        /// Saves the symbol browser.
        /// </summary>
        private void SaveSymbolBrowser(XElement root, string fileName, bool isSaveAsCall)
        {
            IPersistance symbolBrowserSystem = this.ApplicationSystem.SymbolBrowserSystem;

            if (symbolBrowserSystem != null) 
            {
                root.Add(symbolBrowserSystem.GetXMLStructure(fileName, isSaveAsCall));
            }
        }

        /// <summary>
        /// Load_s the control_ values.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        private void Load_ScreenObjects(XElement workspace, bool useSelectedScreen, PersistanceOperation operation)
        {
            XElement screenObjects = workspace.Element("screens_objects");

            if (screenObjects != null)
            {
                // Each data screen saved its own connectors element, so each is read.
                foreach (var connectors in screenObjects.Elements("connectors"))
                {
                    var allConnectors = connectors.Elements("connector");
                    if (allConnectors != null && allConnectors.Any())
                    {
                        // Only the screenId attribute on the connectors element is used. Every
                        // connector under it is loaded onto that one screen.
                        var screenIdAttribute = connectors.Attribute("screenId");
                        if (screenIdAttribute != null)
                        {
                            var screenIdStr = screenIdAttribute.Value;
                            var screenId = string.Empty;

                            if (useSelectedScreen)
                            {
                                // The relation map is replaced by the relations of the selected
                                // screen. Connectors are therefore resolved against all nodes on
                                // that screen, including the ones just pasted.
                                nodes.Clear();
                                screenId = ApplicationSystem.SelectedScreenId;
                                nodes.Add(screenId, ApplicationSystem.ControlDispatcher.GetNodeRelations(screenId));
                            }
                            else if (screens.ContainsKey(screenIdStr))
                            {
                                screenId = screens[screenIdStr];
                            }

                            // Connectors are skipped without any error when the saved screen was
                            // not recreated or no relations were recorded for it.
                            if (!string.IsNullOrEmpty(screenId))
                            {
                                if (nodes.ContainsKey(screenId))
                                {
                                    var screenNodeRelations = nodes[screenId];
                                    ApplicationSystem.ScreensSystem.Load_ScreenObjects(screenId, allConnectors, screenNodeRelations, operation);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the screens.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="workspacePath">The workspace path.</param>
        /// <param name="deleteCurrentScreenSet">if set to <c>true</c> [delete current screen set].</param>
        private void LoadScreens(XElement workspace, string workspacePath, bool deleteCurrentScreenSet)
        {
            XElement screens = workspace.Element("screens");

            IEnumerable<XElement> screenElements = new List<XElement>(); 

            if (screens == null)
            {
                // An element that has no screens wrapper has its screen elements read as direct
                // children.
                screenElements = (workspace.Elements("screen")).Reverse();
            }
            else
            {
                // Screens are created in reverse document order. Any change to this order changes
                // the order in which the new screens are created.
                screenElements = (screens.Elements("screen")).Reverse();
            }

            if (deleteCurrentScreenSet)
            {
                DeleteCurrentScreens();
            }
            if (screenElements != null)
            {
                foreach (XElement screen in screenElements)
                {
                    // RegisteredName, ScreenHeader and ScreenType are required. A missing one
                    // throws NullReferenceException.
                    string oldScreenId    = screen.Attribute("RegisteredName").Value;
                    string header  = screen.Attribute("ScreenHeader").Value; 
                    string typeStr = screen.Attribute("ScreenType").Value; 

                    AddScreen(oldScreenId, header, typeStr, screen, workspacePath); 
                }
            }
        }

        /// <summary>
        /// Adds the screen.
        /// </summary>
        /// <param name="oldScreenId">The old screen id.</param>
        /// <param name="header">The header.</param>
        /// <param name="type">The type.</param>
        /// <param name="screenSettings">The screen settings.</param>
        private void AddScreen(string oldScreenId, string header, string type, XElement screenSettings, string workspacePath) 
        {
            ScreenType screenType = GetScreenType(type);

            switch (screenType)
            {
                // NONE and LiveSpreadsheet create no screen and add no entry to the screens map.
                // Nodes or explorer entries that point to them therefore find no new id.
                case ScreenType.NONE:
                case ScreenType.LiveSpreadsheet:
                    if (screenType == ScreenType.LiveSpreadsheet)//previously added as a node. 
                    {
                        // The old spreadsheet element is kept so that LoadNodes can recreate it as
                        // a node.
                        ManageOld_SpreadsheetScreenObject(screenSettings);
                    }
                    return;
            }

            string newScreenId = string.Empty;

            //1. Create a cloned Screen.
            newScreenId = ApplicationSystem.ScreensSystem.AddScreen(screenType, null, screenSettings).GetRegisteredName();
            //2. Change Header.
            ApplicationSystem.ScreensSystem.ChangeScreenHeader(newScreenId, header);

            //3. Manage ids.
            ManageScreenIds(oldScreenId, newScreenId);
        }

        /// <summary>
        /// Manages the old_ spreadsheet screen object. Quick fix until we figure out how to create it.
        /// </summary>
        /// <param name="screenSettings">The screen settings.</param>
        private void ManageOld_SpreadsheetScreenObject(XElement screenSettings)
        {
            _oldSpreadsheetWindowsToConvertInNodes.Add(screenSettings); 
        }


        /// <summary>
        /// Manages the screen ids. Puts in relations OldScreenId -> NewScreenId
        /// </summary>
        /// <param name="oldScreenId">The old screen id.</param>
        /// <param name="newScreenId">The new screen id.</param>
        private void ManageScreenIds(string oldScreenId, string newScreenId)
        {
            // Dictionary.Add throws ArgumentException if the same old screen id appears twice in
            // one load.
            screens.Add(oldScreenId, newScreenId);
        }

        /// <summary>
        /// Gets the type of the screen.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private ScreenType GetScreenType(string type)
        {
            ScreenType typeObject = ScreenType.NONE;

            // The case labels must match the saved strings exactly, including their spelling. The
            // window dispatcher and the explorer save a type by its enum name, which for a type of
            // several names can be any of them, so another name is parsed; any other string maps
            // to NONE.
            switch (type)
            {
                case "DataScreen":
                    typeObject = ScreenType.DataInspector;
                    break;

                case "KernelAwarenssScreen":
                    typeObject = ScreenType.KernelAwareness;
                    break;

                case "OS_V_KernelScreen":
                        typeObject = ScreenType.OS_V_KernelAwareness; 
                    break; 

                case "MemoryDumpScreen":
                        typeObject = ScreenType.MemoryDump; 
                    break;

                // This is mapped so the caller can recognise the old spreadsheet screen and
                // convert it to a node instead of a screen.
                case "SpreadsheetScreen":     // Old FlexGrid Window. (Need to generate node)
                    typeObject = ScreenType.LiveSpreadsheet;
                    break;

                case "OS2_KernelAwareness":                    
                    typeObject = ScreenType.OS2KernelAwareness; 
                    break; 
                case "TCP_IP_Awareness":
                    typeObject = ScreenType.TCPIPStack; 
                    break; 
                case "OS_V_TCP_IP_Awareness":
                    typeObject = ScreenType.OSV_TCPIPStack; 
                    break; 
                case "USB_Awareness":
                    typeObject = ScreenType.USB; 
                    break; 
                case "Lib_Awareness":
                    typeObject = ScreenType.Lib_Awareness;
                    break;
                case "Oscilloscope_Screen":
                    typeObject = ScreenType.OscilloscopeScreen;
                    break;
                default:
                    Enum.TryParse(type, out typeObject);
                    break;
            }
            return typeObject;
        }

        /// <summary>
        /// Saves the screens.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="fileName">The file name.</param>
        private void SaveScreens(XElement root, string fileName, bool isSaveAsCall)
        {
            IPersistance screensSystem = this.ApplicationSystem.ScreensSystem;

            if (screensSystem != null) 
            {
                root.Add(screensSystem.GetXMLStructure(fileName, isSaveAsCall));
            }   
        }

        /// <summary>
        /// Saves the screens to file.
        /// </summary>
        /// <param name="screenId">The screen id.</param>
        /// <param name="rootElement">The root element.</param>
        /// <param name="fileName">Name of the file.</param>
        private void ExportScreenToFile(string screenId, XElement rootElement, string fileName, bool isSaveAsCall)
        {
            XElement screenData = this.ApplicationSystem.ScreensSystem.GetExportedScreenData(screenId, fileName, isSaveAsCall);
             rootElement.Add(screenData);
        }

        /// <summary>
        /// Loads the imported screen.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="workspacePath">The workspace path.</param>
        private void LoadImportedScreen(string fileName, string workspacePath)
        {
            //1. Get the xDocument.
            XDocument xdoc = LoadXmlDocument(fileName);
            // The maps are reset, but the current screens and nodes are kept, so the imported
            // screen is added beside them.
            screens = new Dictionary<string, string>(); //oldScreenId, newScreenId 
            nodes = new Dictionary<string, Dictionary<string, string>>(); //screenId to write node on, relations of oldNodeId and NewNodeId

            XElement importedScreenElement = xdoc.Element("exportedScreen");

            if (importedScreenElement != null)
            {
                LoadScreens(importedScreenElement, workspacePath, false);
                LoadNodes(importedScreenElement, workspacePath, false, false, PersistanceOperation.Load); 
                Load_ScreenObjects(importedScreenElement, false,PersistanceOperation.Load);
                // An import always marks the workspace dirty, even though the workspace file
                // itself was not written.
                WorkspaceNeedsToBeSaved = true; 
            }
        }


        /// <summary>
        /// Pastes the screen objects.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="location">The location.</param>
        internal void Paste_ScreenObjects(XElement root, PersistanceOperation operation, Point location)
        {
            if (root != null)
            {
                // Pasting has an effect only when the selected screen is a data screen with a live
                // view and diagram. In every other case nothing happens.
                if (ApplicationSystem.SelectedScreenType == ScreenType.DataInspector)
                {
                    var screen = ApplicationSystem.ScreensSystem.GetSelectedScreen();

                    var screenAsDataScreen = screen as Caltalix.Ucprobe.Modules.Docking.Screens.Model.DataScreen.DataScreenModel;
                    if (screenAsDataScreen != null)
                    {
                        if (screenAsDataScreen.ViewModelReference != null)
                        {
                            var viewAsDataScreenView = screenAsDataScreen.ViewModelReference.GetScreenView() 
                                as Caltalix.Ucprobe.Modules.Docking.Screens.View.DataScreen.DataScreenView;
                            if (viewAsDataScreenView != null)
                            {
                                if (viewAsDataScreenView.MainDiagram != null)
                                {
                                    // Nodes are created on the selected screen, whatever ScreenId
                                    // the XML holds. WorkspacePath is used because this call does
                                    // not receive a path of its own.
                                    List<CustomDiagramNode> createdControls = LoadNodes(root, WorkspacePath, true, false, operation);
                                    // With useSelectedScreen set, the relation map is rebuilt from
                                    // the selected screen's current nodes before connectors are
                                    // resolved.
                                    Load_ScreenObjects(root, true, operation);

                                    if (createdControls != null && createdControls.Any())
                                    {
                                        // The reference control is the one with the smallest
                                        // OffsetX, with ties broken by OffsetY. Its OffsetY is not
                                        // necessarily the smallest of the group.
                                        var orderedCustomControls = createdControls.OrderBy(x => x.OffsetX).ThenBy(y => y.OffsetY);
                                        
                                        if (orderedCustomControls.Any())
                                        {
                                            var minXYControl = orderedCustomControls.FirstOrDefault();
                                            if (minXYControl != null)
                                            {
                                                double minX = minXYControl.OffsetX;
                                                double minY = minXYControl.OffsetY;
                                                //zero offset points.
                                                Point referencePoint = new Point(minX, minY);

                                                foreach (CustomDiagramNode control in orderedCustomControls)
                                                {
                                                    if (operation == PersistanceOperation.Duplicate)
                                                    {
                                                        // Each control keeps its distance from the reference
                                                        // control and is shifted so the reference lands half
                                                        // a unit past the paste location. For example,
                                                        // controls at (100,50) and (140,80) with location
                                                        // (300,200) and UnitWidth and UnitHeight of 40 end
                                                        // up at (320,220) and (360,250).
                                                        Vector Xv_Yv = (new Point(control.OffsetX, control.OffsetY) - referencePoint);
                                                        control.OffsetX = location.X + control.UnitWidth / 2 + Xv_Yv.X;
                                                        control.OffsetY = location.Y + control.UnitHeight / 2 + Xv_Yv.Y;
                                                        control.IsSelected = true;
                                                    }
                                                    else
                                                    {
                                                        control.IsSelected = true;
                                                    }
                                                }
                                            }
                                        }

                                        // The workspace is marked dirty only when at least one
                                        // control was created.
                                        WorkspaceNeedsToBeSaved = true;
                                    }                                   

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the nodes.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="workspacePath">The workspace path.</param>
        private List<CustomDiagramNode> LoadNodes(XElement workspace, string workspacePath, bool useSelectedScreen,
            bool deleteCurrentNodeSet, PersistanceOperation operation)
        {
           
            try
            {
                XElement nodesElement = workspace.Element("nodes");
                var customNodes = new List<CustomDiagramNode>();

                if (nodesElement != null)
                {
                    // The relation map is replaced only when a nodes element exists. Otherwise the
                    // map from an earlier call is kept for Load_ScreenObjects.
                    nodes = new Dictionary<string, Dictionary<string, string>>();
                    IEnumerable<XElement> nodesCollection = nodesElement.Elements("node");

                    if (deleteCurrentNodeSet)
                    {
                        DeleteCurrentNodes();
                    }

                    foreach (XElement node in nodesCollection)
                    {
                        string screenId   = node.Attribute("ScreenId").Value;

                        string offsetXStr = node.Attribute("OffsetX").Value;
                        string offsetYStr = node.Attribute("OffsetY").Value;
                        XAttribute oldNodeIdAttribute = node.Attribute("NodeId");
                        
                        Point location = GetNodeLocation(offsetXStr, offsetYStr); 

                        string newScreenId = string.Empty;

                        if (useSelectedScreen)
                        {
                            newScreenId = ApplicationSystem.SelectedScreenId;
                        }
                        else if (!screens.TryGetValue(screenId, out newScreenId))
                        {
                            // A node whose screen was not created, for example a NONE or old
                            // spreadsheet screen, is skipped, as its connectors are.
                            continue;
                        }

                        bool isDrawingShape;
                        DrawingRibbonTool drawingRibbonTool;

                        string controlType = GetControlType(node, out isDrawingShape, out drawingRibbonTool);

                        if (!String.IsNullOrEmpty(controlType))
                        {
                            ApplicationSystem.WExplorerSystem.SwitchToScreen(newScreenId);
                            ApplicationSystem.WExplorerSystem.SwitchToScreenInWe(newScreenId);
                            var imageExtension = string.Empty;
                            BitmapSource imageSource = null; 

                            if (drawingRibbonTool == DrawingRibbonTool.Image)
                            {
                                GetImageProperties(node, out imageExtension, out imageSource);
                            }

                            CustomDiagramNode customDiagramNode = RequestToCustomDiagramNode(location, controlType,
                                newScreenId, node, false, workspacePath, isDrawingShape, drawingRibbonTool,
                                imageExtension, imageSource, operation);

                            if (customDiagramNode != null)
                            {
                                customNodes.Add(customDiagramNode);

                                if (oldNodeIdAttribute != null)
                                { 
                                    string oldNodeId = oldNodeIdAttribute.Value; 
                                    string newNodeId = customDiagramNode.RegisteredName;

                                    if (!String.IsNullOrEmpty(oldNodeId))
                                    {
                                        if (!nodes.ContainsKey(newScreenId))
                                        {
                                            nodes.Add(newScreenId, new Dictionary<string, string>());
                                        }

                                        // Only the first new id is kept for an old node id that
                                        // appears twice on the same screen.
                                        if (!nodes[newScreenId].ContainsKey(oldNodeId))
                                        {
                                            nodes[newScreenId].Add(oldNodeId, newNodeId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Converting old spreadsheet windows to nodes..
                    if (_oldSpreadsheetWindowsToConvertInNodes != null && _oldSpreadsheetWindowsToConvertInNodes.Any())
                    {
                        var index = 0;
                        foreach (var spreadsheetToAdd in _oldSpreadsheetWindowsToConvertInNodes)
                        {
                            CustomDiagramNode node = AddOldSpreadsheetWindowAsNode(spreadsheetToAdd, workspacePath, index, false,  
                                DrawingRibbonTool.NONE, string.Empty, null);                            
                            customNodes.Add(node);
                            index++;
                        }
                        _oldSpreadsheetWindowsToConvertInNodes.Clear(); 
                    }
                }

                // Nodes are handed to their screens in one batch, grouped by screen, after every
                // node element has been read.
                if(customNodes.Any())
                {                                        
                    AddNodes_ToWorkspace(customNodes, workspacePath, operation);
                }

                // Returns an empty list when there is no nodes element. It returns null only when
                // an exception was caught.
                return customNodes;
            }
            catch
            {
                
            }

            return null; 
        }

        /// <summary>
        /// Adds the nodes_ to workspace.
        /// </summary>
        /// <param name="customNodes">The custom nodes.</param>
        /// <param name="workspacePath">The workspace path.</param>
        /// <param name="operation">The operation.</param>
        private void AddNodes_ToWorkspace(List<CustomDiagramNode> customNodes, string workspacePath, 
            PersistanceOperation operation)
        {
            // The batch is split by the screen each node was created on. Each screen then receives
            // all of its nodes in a single call.
            foreach (var group in customNodes.GroupBy(n => n.ScreenId))
            {
                string screenId = group.Key;
                ApplicationSystem.ScreensSystem.AddCustomDiagramNodeToScreen(group.ToList(), screenId, workspacePath, operation);
            }
        }

        /// <summary>
        /// Gets the image properties.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="imageExtension">The image extension.</param>
        /// <param name="imageSource">The image source.</param>
        private void GetImageProperties(XElement node, out string imageExtension, out BitmapSource imageSource)
        {
            imageExtension = string.Empty;
            imageSource = null;

            XAttribute imageExtensionAttribute = node.Attribute("ImageExtension");
            XAttribute imageStringAttribute = node.Attribute("ImageRepresentation");

            if (imageExtensionAttribute != null && imageStringAttribute != null)
            {
                try
                {
                    imageExtension = imageExtensionAttribute.Value;
                    // A corrupt image string or extension is caught, and the node is then created
                    // with no image.
                    imageSource = BitmapDefinitions.GetImageFromString(imageStringAttribute.Value, imageExtension); 
                }
                catch
                {
                    imageExtension = string.Empty;
                    imageSource = null; 
                }
            }
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="isDrawingShape">if set to <c>true</c> [is drawing shape].</param>
        /// <param name="ribbonTool">The ribbonTool</param>
        /// <returns></returns>
        private string GetControlType(XElement node, out bool isDrawingShape, out DrawingRibbonTool ribbonTool)
        {
            string controlType = string.Empty;
            XElement innerContent = node.Element("innercontent");

            if (innerContent != null)
            {
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    // When innercontent is present, the type comes from content's Type attribute,
                    // and the drawing flag and ribbon tool stay at false and NONE. A content
                    // element without Type throws.
                    controlType = content.Attribute("Type").Value;
                }
            }
            else
            {
                XAttribute isDrawing = node.Attribute("IsDrawingShape");
                XAttribute shapeType = node.Attribute("ShapeTypeStr");
                XAttribute tool = node.Attribute("RibbonTool"); 
                bool isDrawingShapeFlag = false;
                var toolType = DrawingRibbonTool.NONE; 

                // Both attributes are required before the shape type is used. An unparsable
                // IsDrawingShape leaves the flag false.
                if (isDrawing != null && shapeType != null)
                {
                    Boolean.TryParse(isDrawing.Value, out isDrawingShapeFlag);
                    controlType = shapeType.Value;
                }
                if (tool != null)
                {
                    toolType = Definitions.StrToEnum<DrawingRibbonTool>(tool.Value); 
                }

                ribbonTool = toolType;
                isDrawingShape = isDrawingShapeFlag;
                return controlType;
            }

            ribbonTool = DrawingRibbonTool.NONE;
            isDrawingShape = false; 
            return controlType;
        }

        /// <summary>
        /// Gets the node location.
        /// </summary>
        /// <param name="offsetX">The offset X.</param>
        /// <param name="offsetY">The offset Y.</param>
        private Point GetNodeLocation(string offsetX, string offsetY)
        {
            Point location = new Point();

            double offsetXDouble, offsetYDouble; 
            // Both offsets are parsed in the invariant form the node saves them in. If either one
            // fails, the node is placed at (0,0).
            if ( Double.TryParse(offsetX, NumberStyles.Float, CultureInfo.InvariantCulture, out offsetXDouble) && Double.TryParse(offsetY, NumberStyles.Float, CultureInfo.InvariantCulture, out offsetYDouble))
            {
                location = new Point(offsetXDouble, offsetYDouble);
            }
            else
            {
                location = new Point(0, 0); 
            }

            return location;
        }

        /// <summary>
        /// Adds the node to diagram.
        /// </summary>
        /// <param name="droppedPoint">The dropped point.</param>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="screenId">The screen id.</param>
        /// <param name="node">The node.</param>
        private CustomDiagramNode RequestToCustomDiagramNode(Point droppedPoint, string controlType, string screenId,
                    XElement node, bool isCopy, string workspacePath, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool,
                    string imageExtension, BitmapSource imageSource, PersistanceOperation operation)  
        {
            return ApplicationSystem.ControlDispatcher.PerformCreateControlAction(screenId, controlType, droppedPoint, node, isCopy, 
                workspacePath, false, isDrawingShape, drawingRibbonTool, 
                imageExtension, imageSource, operation);
        }

        /// <summary>
        /// Creates a diagram node from a screen element of the old spreadsheet kind, which no
        /// longer becomes a screen of its own. The index is the element's position in the collected
        /// list and is passed through unchanged.
        /// </summary>
        private CustomDiagramNode AddOldSpreadsheetWindowAsNode(XElement spreadsheetToAdd, string workspacePath, int index, bool isDrawingShape, DrawingRibbonTool drawingRibbonTool,
                    string imageExtension, BitmapSource imageSource)
        {
            return ApplicationSystem.ControlDispatcher.CreateOldSpreadsheetWindowAsNode(spreadsheetToAdd, workspacePath,
                index, isDrawingShape, drawingRibbonTool, imageExtension, imageSource);
        }

        /// <summary>
        /// Saves the nodes.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="fileName">The file name.</param>
        private void SaveNodes(XElement root, string fileName, bool isSaveAsCall)
        {
            XElement nodesElement = new XElement("nodes");

            foreach (var customDiagramNode in ApplicationSystem.ControlDispatcher.Nodes)
            {
                nodesElement.Add(customDiagramNode.GetPersistanceNode(fileName, isSaveAsCall));
            }

            root.Add(nodesElement);
        }

        /// <summary>
        /// Saves the nodes to file.
        /// </summary>
        /// <param name="screenId">The screen id.</param>
        /// <param name="rootElement">The root element.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        private void ExportNodesToFile(string screenId, XElement rootElement, string fileName, bool isSaveAsCall)
        {
            XElement nodesElement = new XElement("nodes");

            foreach (CustomDiagramNode customDiagramNode in ApplicationSystem.ControlDispatcher.Nodes)
            {
                // Only nodes whose ScreenId equals the exported id are written.
                if (customDiagramNode.ScreenId.Equals(screenId))
                {
                    nodesElement.Add(customDiagramNode.GetPersistanceNode(fileName, isSaveAsCall));
                }
            }

            rootElement.Add(nodesElement);
        }

        /// <summary>
        /// Saves the control values.
        /// </summary>
        /// <param name="root">The root.</param>
        private void SaveScreensObjects(XElement root, string fileName, bool isSaveAsCall)
        {
            XElement screenObjects = new XElement("screens_objects");

            foreach (UserScreen userScreen in this.ApplicationSystem.ScreensSystem.CurrentUserScreens)
            {
                // Only data screens contribute to screens_objects, because Load_ScreenObjects
                // reads connectors only for them.
                if (userScreen.ScreenType == ScreenType.DataInspector)
                {
                    screenObjects.Add(userScreen.GetPersistanceScreen(fileName, isSaveAsCall));
                }
            }

            root.Add(screenObjects);
        }

        /// <summary>
        /// Save_s the screen objects to file.
        /// </summary>
        /// <param name="screenId">The screen id.</param>
        /// <param name="rootElement">The root element.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save as call].</param>
        private void ExportScreenObjectsToFile(string screenId, XElement rootElement, string fileName, bool isSaveAsCall)
        {
            XElement screenObjects = new XElement("screens_objects");

            foreach (UserScreen userScreen in this.ApplicationSystem.ScreensSystem.CurrentUserScreens)
            {
                // Screen objects are written only for data screens. Other screen types export no
                // screens_objects content.
                if (userScreen.ScreenType == ScreenType.DataInspector && userScreen.RegisteredName.Equals(screenId))
                {
                    screenObjects.Add(userScreen.GetPersistanceScreen(fileName, isSaveAsCall));
                }
            }

            rootElement.Add(screenObjects);
        }

        /// <summary>
        /// Loads the workspace explorer.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        private void LoadWorkspaceExplorer(XElement workspace)
        {
            // The explorer, content and nodes elements are required. If any one is missing,
            // NullReferenceException is thrown before the current tree is cleared.
            IEnumerable<XElement> nodes = workspace.Element("explorer").Element("content").Element("nodes").Elements("node");
            
            DeleteCurrentWorkspaceExplorer();

            if (nodes != null)
            {

                foreach (XElement node in nodes)
                {
                    AddNodeInWorkspaceExplorer(node);
                }
            }
        }

        /// <summary>
        /// Adds the node in workspace explorer.
        /// </summary>
        /// <param name="node">The node.</param>
        private void AddNodeInWorkspaceExplorer(XElement node) 
        {
            INode WEnode = GetNode(node, null);
            if (WEnode != null)
            {
                IEnumerable<XElement> nodesCollection = node.Elements("node");
                if (nodesCollection != null && nodesCollection.Count() > 0)
                {
                    SetNode(WEnode, nodesCollection);
                }
                // A root is added to CurrentNodes only after its whole subtree is built.
                this.ApplicationSystem.WExplorerSystem.CurrentNodes.Add(WEnode);
            }
        }

        /// <summary>
        /// Sets the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nodesCollection">The nodes collection.</param>
        private void SetNode(INode node, IEnumerable<XElement> nodesCollection)
        {
            foreach (XElement n in nodesCollection)
            {
                INode subNode = GetNode(n, node);
                if (subNode != null)
                {
                    IEnumerable<XElement> subNodesCollection = n.Elements("node");
                    if (subNodesCollection != null && subNodesCollection.Count() > 0)
                    {
                        SetNode(subNode, subNodesCollection);                        
                    }
                    // Children are attached depth-first, so a subtree is complete before it is
                    // added to its parent.
                    node.SubNodes.Add(subNode);
                }
            }
        }

        /// <summary>
        /// Gets the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        private INode GetNode(XElement node, INode parent)
        {
            INode nNode = new Caltalix.Ucprobe.Infrastructure.Model.WE.Node();
            // All five attributes are required. A missing one throws NullReferenceException.
            string isEnable = node.Attribute("IsEnable").Value;
            string name = node.Attribute("Name").Value;
            string nodeTypeStr = node.Attribute("NodeType").Value;
            string screenTypeStr = node.Attribute("ScreenType").Value;
            string screenUniqueId = node.Attribute("UniqueID").Value;

            ScreenType sType = GetScreenType(screenTypeStr);
            // An explorer entry for an old spreadsheet screen returns null, so the entry and all
            // of its children are dropped.
            if (sType != ScreenType.LiveSpreadsheet) //An old live spreadsheetscreen not on its list any longer.
            {
                nNode.IsEnable = Boolean.Parse(isEnable);
                nNode.NodeType = GetNodeType(nodeTypeStr);               
                nNode.Name = name;
                nNode.ScreenType = sType;
                nNode.ChangeScreenHeader = ChangeScreenHeader; 
                nNode.Parent = parent;

                if (nodeTypeStr.Equals("Screen"))
                {
                    // A Screen entry of unknown type keeps its default UniqueID. A known type must
                    // have a mapping in screens, otherwise the lookup throws.
                    if (sType != ScreenType.NONE)
                    {
                        nNode.UniqueID = screens[screenUniqueId];
                    }
                }
                else
                {
                    // Entries that are not screens get a newly registered id, so ids stored in the
                    // file for these entries are not reused.
                    nNode.UniqueID = Definitions.NamingService.Register(nNode);
                }

                // After the whole tree is loaded, the selected node is the last entry built.
                this.ApplicationSystem.WExplorerSystem.CurrentSelectedNode = nNode;

                return nNode;
            }

            return null;
        }

        /// <summary>
        /// Gets the type of the node.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private NodeType GetNodeType(string type)
        {
            // Unknown node type strings fall back to Project.
            NodeType result = NodeType.Project;

            switch (type)
            {
                case "DataNode":
                    result = NodeType.DataNode;
                    break;

                case "Project":
                    result = NodeType.Project;
                    break;

                case "Screen":
                    result = NodeType.Screen;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Changes the screen header.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="newHeader">The new header.</param>
        private void ChangeScreenHeader(string key, string newHeader)
        {
            this.ApplicationSystem.WExplorerSystem.ChangeScreenHeader(key, newHeader); 
        }

        /// <summary>
        /// Saves the workspace explorer.
        /// </summary>
        /// <param name="root">The root.</param>
        private void SaveWorkspaceExplorer(XElement root, string fileName, bool isSaveAsCall)
        {
            IPersistance workspaceExplorerSystem = this.ApplicationSystem.WExplorerSystem;

            if (workspaceExplorerSystem != null) 
            {
                root.Add(workspaceExplorerSystem.GetXMLStructure(fileName, isSaveAsCall));   
            }
        }

#region Settings
        /// <summary>
        /// Load_s the general settings.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        private void LoadGeneralSettings(XElement workspace, string workspacePath, Dictionary<string,string> screensMapping)
        {
            var shellViewModel = ApplicationSystem.ShellViewModel;

            if (shellViewModel != null)
            {
                XElement application = workspace.Element("application");

                if (application != null)
                {
                    shellViewModel.SetXMLStructure(application, screensMapping);

                    var isInFullScreenModeAttribute = application.Attribute("IsInFullScreenMode");
                    bool isInFullScreenMode; 
                    // A missing or unparsable value leaves the full-screen state as it is.
                    if (isInFullScreenModeAttribute != null && 
                        Boolean.TryParse(isInFullScreenModeAttribute.Value, out isInFullScreenMode))
                    {
                        ApplicationSystem.IsInFullScreenMode = isInFullScreenMode; 
                        ApplicationSystem.ShellViewModel.UpdateLayout(isInFullScreenMode ? ApplicationState.FullScreenMode : ApplicationState.WithControls);                        
                        ApplicationSystem.MenuToolbarSystem.SetFullScreenMode(isInFullScreenMode); 
                    }
                }
            }

            // The family element is read and written only in the Pelrebex build. Other builds
            // ignore it when loading.
            if(LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
            {
                XElement pelrebex = workspace.Element("pelrebex");

                if(pelrebex != null)
                {
                    var xmcFamily = pelrebex.Attribute("XMC_Family");

                    if(xmcFamily != null)
                    {
                        var family = xmcFamily.Value;

                        this.ApplicationSystem.SetPelrebexFamily(family); 
                    }
                }
            }
        }

        /// <summary>
        /// Saves the general settings.
        /// </summary>
        /// <param name="root">The root.</param>
        private void SaveGeneralSettings(XElement root, string fileName, bool isSaveAsCall, bool isInFullScreenMode)
        {
            XElement application = new XElement("application");
            var shellViewModel = ApplicationSystem.ShellViewModel;
            if (shellViewModel != null)
            {
                // IsInFullScreenMode is written only when the shell view model exists. Without it,
                // loading leaves the current mode unchanged.
                application.SetAttributeValue("IsInFullScreenMode", isInFullScreenMode);
                application.Add(shellViewModel.GetXMLStructure(fileName, isSaveAsCall));
            }

            if(LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
            {
                XElement pelrebex = new XElement("pelrebex");

                if(this.ApplicationSystem.Pelrebex_Properties != null)
                {
                    pelrebex.SetAttributeValue("XMC_Family", this.ApplicationSystem.Pelrebex_Properties.FamilyChip);                 
                }

                // In the Pelrebex build, the pelrebex element is written even when no properties
                // exist, and then it carries no XMC_Family attribute.
                root.Add(pelrebex);
            }
            
            root.Add(application);
        }


#endregion
        #endregion Meat and potatoes       

    }
}
