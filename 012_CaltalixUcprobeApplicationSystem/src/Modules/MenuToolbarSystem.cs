/*
 * Connects a menu and toolbar model to the application's workspace, help, licence and uVision
 * actions. The constructor builds the ToolbarMenuModel, and InitModule then hands it delegates
 * that call back into this class, so model commands run here. Workspace commands read two flags on
 * the persistence dispatcher, WorkspaceNeedsToBeSaved and IsWorkspaceSaved, to decide whether to
 * ask about saving first; they then act on the application system and update the shell title. The
 * uVision commands forward to the shared UVSC_Wrapper only while a uVision_Settings interface is
 * selected, show a wait cursor while they run, and report any error text in a modal alert.
 * ApplicationSystem must be assigned before any command runs, because no member checks it for
 * null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Caltalix.Ucprobe.ApplicationSystem.Application.Persistance;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target.uVision;
using Caltalix.Ucprobe.Common.Settings.Target.uVision.API;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.Settings.Tools;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Modules.Menu.Model;
using Microsoft.Win32;
using Application = System.Windows.Application;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.License.View;

namespace Caltalix.Ucprobe.ApplicationSystem.Modules
{
    /// <summary>
    /// Each override either forwards to the toolbar model or acts on ApplicationSystem; the model
    /// receives these methods as delegates and calls them from its menu and toolbar commands.
    /// </summary>
    public sealed class MenuToolbarSystem : MenuToolbarServices
    {
        /// <summary>
        /// A file dialog filter as a description|pattern pair; both the open and the save-as
        /// dialogs use it, so only .wspx files are listed.
        /// </summary>
        private const string SupportedFileFormats = ".wspx Files (*.wspx)|*.wspx";
        /// <summary>
        /// Holds the most recent options dialog; a new one replaces it each time ShowOptionsDialog
        /// runs.
        /// </summary>
        private SettingsManager settingsWindow;

        //####################################################################
        //############################# uVISION FIELDS #######################
        //####################################################################
        private const string SupportedFileFormats_uVisionProjects = "Project Files (*.uv2 *.uvproj *.uvprojx)|*.uv2;*.uvproj;*.uvprojx|Multi Project Workspaces (*.mpw *.uvmpw)|*.mpw;*.uvmpw";
        /// <summary>
        /// Title of the dialog used only for loading a uVision project.
        /// </summary>
        private const string FileDialogTitle = "Select Project File";

        /// <summary>
        /// Builds the model at once so that view, layout and culture calls work before InitModule;
        /// command delegates are not wired until InitModule runs.
        /// </summary>
        public MenuToolbarSystem()
        {
            InitProperties();
        }

        /// <summary>
        /// Set from outside; every workspace and uVision command reads it directly.
        /// </summary>
        public Application.AppSystem ApplicationSystem { get; set; }

        /// <summary>
        /// Created once in the constructor and shared by every forwarding method below.
        /// </summary>
        private ToolbarMenuModel ToolbarMenuModel { get; set; }

        /// <summary>
        /// Returns the model's own view, so the visible menu and toolbar belong to the model and
        /// not to this class.
        /// </summary>
        public override FrameworkElement GetModuleView()
        {
            return ToolbarMenuModel.GetModuleView();
        }

        /// <summary>
        /// Makes the model re-query its CanExecute delegates; for the uVision buttons those
        /// delegates are the CanExecute_ methods of this class.
        /// </summary>
        public override void RaiseCanExecuteChanged()
        {
            ToolbarMenuModel.RaiseCanExecuteChanged();
        }

        public override void SetApplicationCultureInfo(System.Globalization.CultureInfo value)
        {
            ToolbarMenuModel.SetApplicationCultureInfo(value);
        }

        /// <summary>
        /// Order matters: the model initialises itself first and only then receives the general and
        /// uVision delegates. Calling this again simply reassigns the same delegates.
        /// </summary>
        public override void InitModule()
        {
            ToolbarMenuModel.InitModule();
            InitModelDelegates(ToolbarMenuModel);
            InitModelDelegates_uVision(ToolbarMenuModel);
        }

        /// <summary>
        /// Passes the layout state to the model; FullScreenMode passes the same kind of state to
        /// the shell instead.
        /// </summary>
        public override void UpdateLayout(ApplicationState state)
        {
            ToolbarMenuModel.UpdateLayout(state);
        }

        /// <summary>
        /// Only tells the model about full screen; the application flag itself is toggled in
        /// FullScreenMode.
        /// </summary>
        public override void SetFullScreenMode(bool isInFullScreenMode)
        {
            ToolbarMenuModel.SetFullScreenMode(isInFullScreenMode);
        }

        #region Commands

        #region Multi WorkSpaces
        /// <summary>
        /// Stores the cloud-only flag on the application system; the model reads and writes it
        /// through the two delegates set in InitModelDelegates.
        /// </summary>
        public override void Set_IsCloudWorkspaceValue(bool value)
        {
            this.ApplicationSystem.IsCloudOnlyWorkspace = value;
        }

        public override bool Get_IsCloudWorkspaceValue()
        {
            return this.ApplicationSystem.IsCloudOnlyWorkspace;
        }
        #endregion

        /// <summary>
        /// With unsaved changes the new workspace is created by the confirm window's Closed
        /// handler, not here; otherwise the default workspace is created straight away.
        /// </summary>
        public override void AddNewWorkspace()
        {
            if (ApplicationSystem.PersistanceDispatcher.WorkspaceNeedsToBeSaved)
            {
                ShowWindowToConfirmNewWorkspace();
            }
            else
            {
                AddDefaultWorkspace();
            }
        }

        public override void OpenWorkspace()
        {
            // The result stays None when nothing needs saving, so the open dialog still appears.
            // An explicit Cancel stops the open, and so does a Save whose Save As is cancelled.
            ConfirmSaveWorkspaceWindow.WindowResult result = ConfirmSaveWorkspaceWindow.WindowResult.None;
            
            // Unlike close and new, this confirm window returns its result, so the decision
            // whether to open is made here.
            if (ApplicationSystem.PersistanceDispatcher.WorkspaceNeedsToBeSaved)
            {
                // The window's Closed handler has already started the save for a Save result by
                // the time ShowDialog returns, so the flag checked next reflects that save.
                result = ShowWindowToConfirmSaveOverTheWorkspace();
                if (result == ConfirmSaveWorkspaceWindow.WindowResult.Save && !ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved)
                {
                    result = ConfirmSaveWorkspaceWindow.WindowResult.Cancel;
                }
            }

            if (result != ConfirmSaveWorkspaceWindow.WindowResult.Cancel)
            {
                // The remembered workspace folder is used as the dialog's start folder and is
                // overwritten once a file is picked.
                var appPath = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.Workspace);

                //Store   wsx     file.
                var fileDialog = new OpenFileDialog
                {
                    Filter = SupportedFileFormats,
                    InitialDirectory = appPath.Path,
                    Title = "Open Workspace ",
                    Multiselect = false
                };

                // The dialog returns null or false when dismissed; only an explicit true opens a
                // file.
                bool? dialogResult = fileDialog.ShowDialog(Definitions.MainWindow);

                if (dialogResult == true)                                           
                {
                    // The current workspace is closed only after a file has been chosen, so
                    // cancelling the dialog leaves it open.
                    CloseCurrentWorkspace();
                    string filePath = fileDialog.FileName;
                    // For a pick of D:\ws\demo.wspx the stored folder becomes D:\ws and is marked
                    // non-default, then settings are saved before the load so the next dialog
                    // starts there.
                    appPath.Path = Path.GetDirectoryName(filePath);
                    appPath.IsDefaultPath = false;
                    ApplicationSystem.SaveSettings();
                    ApplicationSystem.LoadWorkspace(filePath);
                    // The title becomes the application title, " - ", and the file name, for
                    // example "… - demo.wspx".
                    ApplicationSystem.ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle + " - " + Path.GetFileName(filePath);
                }
            }
        }

       
        /// <summary>
        /// Flips the flag and picks the Running layout for full screen or the System layout
        /// otherwise; returning the new value lets the model's delegate report the state it ended
        /// in.
        /// </summary>
        public override bool FullScreenMode()
        {
            ApplicationSystem.IsInFullScreenMode = !ApplicationSystem.IsInFullScreenMode;
            ApplicationSystem.ShellViewModel.UpdateLayout(ApplicationSystem.IsInFullScreenMode
                                                              ? ApplicationState.Running
                                                              : ApplicationState.System);

            return ApplicationSystem.IsInFullScreenMode;
        }

        /// <summary>
        /// With unsaved changes, closing is decided in ConfirmWindowOnCloseWorkspaceClosed;
        /// otherwise the workspace is closed at once.
        /// </summary>
        public override void CloseWorkspace()
        {
            if (ApplicationSystem.PersistanceDispatcher.WorkspaceNeedsToBeSaved)
            {
                ShowWindowToConfirmCloseWorkspace();
            }
            else
            {
                CloseCurrentWorkspace();
            }
        }

        /// <summary>
        /// IsWorkspaceSaved stands here for "a workspace path is known": if it is set, the
        /// workspace is rewritten at that path with false as the second argument, where
        /// SaveAsWorkspace passes true; if not, the Save As dialog is shown.
        /// </summary>
        public override void SaveWorkspace()
        {
            if (ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved)
            {
                string path = ApplicationSystem.PersistanceDispatcher.WorkspacePath;
                ApplicationSystem.SaveWorkspace(path, false);
                ApplicationSystem.ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle + " - " + Path.GetFileName(path);

            }
            else
            {
                SaveAsWorkspace();
            }
        }

        /// <summary>
        /// Uses the SaveWorkspace path type, a folder kept apart from the Workspace folder the open
        /// dialog uses.
        /// </summary>
        public override void SaveAsWorkspace()
        {
            var appPath = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.SaveWorkspace);

            //Store   wsx     file.
            var fileDialog = new SaveFileDialog
            {
                Filter = SupportedFileFormats,
                InitialDirectory = appPath.Path,
                Title = "Save Workspace As"
            };

            bool? dialogResult = fileDialog.ShowDialog(Definitions.MainWindow);

            // A cancelled dialog changes nothing, including IsWorkspaceSaved, which the confirm
            // handlers read afterwards to tell whether saving happened.
            if (dialogResult != true) return;

            string filePath = fileDialog.FileName;
            appPath.Path = Path.GetDirectoryName(filePath);
            appPath.IsDefaultPath = false;
            // Settings are saved before the workspace, so the chosen folder is kept even if the
            // workspace save itself fails.
            ApplicationSystem.SaveSettings();
            ApplicationSystem.SaveWorkspace(filePath, true);
            ApplicationSystem.ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle + " - " + Path.GetFileName(filePath);
        }

        public override void SaveAllWorkspaces()
        {

        }

        /// <summary>
        /// Delegates closing to the application system; no save check is made here.
        /// </summary>
        public override void CloseApplication()
        {
            ApplicationSystem.CloseApplication();
        }

        public override void Run()
        {
            ApplicationSystem.Start();
        }

        public override void Stop()
        {
            ApplicationSystem.Stop();
        }

        /// <summary>
        /// Opens the options dialog modally over the main window; this call blocks until it closes.
        /// </summary>
        public override void ShowOptionsDialog()
        {
            settingsWindow = new SettingsManager { Owner = Definitions.MainWindow };
            settingsWindow.ShowDialog();
        }

        public override void ShowUserManual()
        {
            // The path is built by appending a string that begins with a slash to the assembly
            // folder; if the file is not there, nothing happens and no message is shown.
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            const string filename = "/Help/uC-Probe-UsersManual.pdf";
            string file = folder + filename;

            if (File.Exists(file))
            {
                System.Diagnostics.Process.Start(file);
            }
        }

        public override void ShowTargetManual()
        {
            // Works like ShowUserManual but for the target manual, with the same silent return
            // when the file is missing.
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            const string filename = "/Help/uC-Probe-TargetManual.pdf";
            string file = folder + filename;

            if (File.Exists(file))
            {
                System.Diagnostics.Process.Start(file);
            }
        }

        public override void ShowSamples()
        {
            // Sample files are produced by the symbol browser from its templates; this class only
            // triggers that.
            ApplicationSystem.SymbolBrowserSystem.CreateCustomSymbolFileFromTemplates();
        }

        public override void ShowMqttSamples()
        {
            ApplicationSystem.SymbolBrowserSystem.CreateMqttFileFromTemplates();
        }

        /// <summary>
        /// Opens the licence window modally, passing it the proxy from the general settings.
        /// </summary>
        public override void RegisterProduct()
        {
            Window licenseManager = new LicenseManagerWindow(ApplicationSystem.SettingsDispatcher.GeneralSettings.Proxy);
            licenseManager.Owner = Definitions.MainWindow;
            licenseManager.ShowDialog();
        }

        public override void CheckForUpdates()
        {
            ApplicationSystem.CheckForUpdates();
        }

        /// <summary>
        /// Only the model tracks the active diagram; this class keeps no copy.
        /// </summary>
        public override void SetActiveDiagram(DiagramVM viewModel)
        {
            ToolbarMenuModel.SetActiveDiagram(viewModel);
        }

        /// <summary>
        /// Switches the model to the uVision layout, doing nothing if there is no model.
        /// </summary>
        internal void Set_uVision_Layout()
        {
            if (ToolbarMenuModel != null)
            {
                ToolbarMenuModel.Set_uVision_Layout();
            }
        }

        /// <summary>
        /// Returns the model to its default layout, with the same null guard.
        /// </summary>
        internal void Set_Default_Layout()
        {
            if (ToolbarMenuModel != null)
            {
                ToolbarMenuModel.Set_Default_Layout();
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Called only by the constructor; after it returns, every forwarding method has a model to
        /// use.
        /// </summary>
        private void InitProperties()
        {
            ToolbarMenuModel = new ToolbarMenuModel();
        }

        /// <summary>
        /// Assigns method groups, so the model keeps references to this instance and calls back
        /// into it for each menu or toolbar action.
        /// </summary>
        private void InitModelDelegates(ToolbarMenuModel model)
        {
            model.Get_IsCloudWorkspaceCommand = Get_IsCloudWorkspaceValue;
            model.Set_IsCloudWorkspaceCommand = Set_IsCloudWorkspaceValue;
            model.AddNewWorkspaceCommand = AddNewWorkspace;
            model.OpenWorkspaceCommand = OpenWorkspace;
            model.CloseWorkspaceCommand = CloseWorkspace;
            model.SaveWorkspaceCommand = SaveWorkspace;
            model.SaveAsWorkspaceCommand = SaveAsWorkspace;
            model.SaveAllWorkspacesCommand = SaveAllWorkspaces;
            model.CloseApplicationCommand = CloseApplication;
            model.RunCommand = Run;
            model.StopCommand = Stop;
            model.ShowOptionsDialogCommand = ShowOptionsDialog;
            model.ShowUserManualCommand = ShowUserManual;
            model.ShowTargetManualCommand = ShowTargetManual;
            model.ShowSamplesCommand = ShowSamples;
            model.ShowMqttSamplesCommand = ShowMqttSamples;
            model.RegisterProductCommand = RegisterProduct;
            model.CheckForUpdatesCommand = CheckForUpdates;
            model.FullScreenModeCommand = FullScreenMode;
        }

        /// <summary>
        /// The choice is handled in ConfirmWindowOnCloseWorkspaceClosed when the window closes, not
        /// by checking a return value here; CancelEvent is cleared before the window is shown.
        /// </summary>
        private void ShowWindowToConfirmCloseWorkspace()
        {
            var confirmWindow = new ConfirmSaveWorkspaceWindow { Owner = Definitions.MainWindow };
            confirmWindow.Closed += ConfirmWindowOnCloseWorkspaceClosed;
            confirmWindow.CancelEvent = null;
            confirmWindow.SetMessage("Do you want to save changes you made to current workspace ?");
            confirmWindow.ShowDialog();
        }

        /// <summary>
        /// DontSave and None close the workspace, Save closes it once it is saved, and Cancel keeps
        /// it. If the sender is not the expected window type, the workspace is closed anyway.
        /// </summary>
        private void ConfirmWindowOnCloseWorkspaceClosed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmSaveWorkspaceWindow;

            if (confirmWindow != null)
            {
                switch (confirmWindow.Result)
                {
                    case ConfirmSaveWorkspaceWindow.WindowResult.Cancel:
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.Save:
                        // The save runs through the shared menu system. With no path yet, the Save
                        // As dialog appears, and if that is cancelled the workspace stays open.
                        ApplicationSystem.MenuToolbarSystem.SaveWorkspace();
                        if (ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved)
                        {
                            CloseCurrentWorkspace();
                        }
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.None:
                    case ConfirmSaveWorkspaceWindow.WindowResult.DontSave:
                        {
                            CloseCurrentWorkspace();
                        }
                        break;
                }
            }
            else
            {
                CloseCurrentWorkspace();
            }
        }

        /// <summary>
        /// Resets the title and both save flags before the application closes the workspace, so
        /// later checks see a workspace with no path and no pending changes.
        /// </summary>
        private void CloseCurrentWorkspace()
        {
            ApplicationSystem.ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle;
            ApplicationSystem.PersistanceDispatcher.WorkspaceNeedsToBeSaved = false;
            ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved = false;
            ApplicationSystem.CloseCurrentWorkspace();
        }

        /// <summary>
        /// Works like ShowWindowToConfirmCloseWorkspace, but its Closed handler creates a new
        /// default workspace instead of closing.
        /// </summary>
        private void ShowWindowToConfirmNewWorkspace()
        {
            var confirmWindow = new ConfirmSaveWorkspaceWindow { Owner = Definitions.MainWindow };
            confirmWindow.Closed += ConfirmWindowOnNewWorkspaceClosed;
            confirmWindow.CancelEvent = null;
            confirmWindow.SetMessage("Do you want to save changes you made to current workspace ?");
            confirmWindow.ShowDialog();
        }

        /// <summary>
        /// Mirrors the close handler: Cancel keeps the current workspace, Save replaces it only if
        /// the save finished (a cancelled Save As leaves it), and DontSave, None or an unexpected
        /// sender create the default workspace.
        /// </summary>
        private void ConfirmWindowOnNewWorkspaceClosed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmSaveWorkspaceWindow;

            if (confirmWindow != null)
            {
                switch (confirmWindow.Result)
                {
                    case ConfirmSaveWorkspaceWindow.WindowResult.Cancel:
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.Save:
                        ApplicationSystem.MenuToolbarSystem.SaveWorkspace();
                        if (ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved)
                        {
                            AddDefaultWorkspace();
                        }
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.None:
                    case ConfirmSaveWorkspaceWindow.WindowResult.DontSave:
                        {
                            AddDefaultWorkspace();
                        }
                        break;
                }
            }
            else
            {
                AddDefaultWorkspace();
            }
        }

        /// <summary>
        /// Clears the title and both save flags in the same way as CloseCurrentWorkspace, then asks
        /// the application for a fresh default workspace.
        /// </summary>
        private void AddDefaultWorkspace()
        {
            ApplicationSystem.ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle;
            ApplicationSystem.PersistanceDispatcher.WorkspaceNeedsToBeSaved = false;
            ApplicationSystem.PersistanceDispatcher.IsWorkspaceSaved = false;
            ApplicationSystem.AddDefaultWorkspace();
        }

        /// <summary>
        /// The only confirm window whose result is returned; its Closed handler starts the save,
        /// and OpenWorkspace uses the result to decide whether to go on.
        /// </summary>
        private ConfirmSaveWorkspaceWindow.WindowResult ShowWindowToConfirmSaveOverTheWorkspace()
        {
            var confirmWindow = new ConfirmSaveWorkspaceWindow { Owner = Definitions.MainWindow };
            confirmWindow.Closed += ConfirmWindowClosed;
            confirmWindow.CancelEvent = null;
            confirmWindow.SetMessage("Do you want to save changes you made to current workspace ?");
            confirmWindow.ShowDialog();
            return confirmWindow.Result;
        }

        /// <summary>
        /// Only Save leads to an action here, saving through the shared menu system; the other
        /// results leave the decision to OpenWorkspace. When the sender is not a
        /// ConfirmSaveWorkspaceWindow, OpenWorkspace is called again.
        /// </summary>
        private void ConfirmWindowClosed(object sender, EventArgs e)
        {
            var confirmWindow = sender as ConfirmSaveWorkspaceWindow;

            if (confirmWindow != null)
            {
                switch (confirmWindow.Result)
                {
                    case ConfirmSaveWorkspaceWindow.WindowResult.Save:
                        ApplicationSystem.MenuToolbarSystem.SaveWorkspace();
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.DontSave:
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.Cancel:
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.None:
                        break;
                }
            }
            else
            {
                OpenWorkspace();
            }
        }



        //####################################################################
        //############################# uVISION FIELDS #######################
        //####################################################################

        #region uVision_Members

        private uVision_Settings Settings { get { return ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface as uVision_Settings; } }

        /// <summary>
        /// A type test on the selected interface; the Settings property above uses an as-cast on
        /// the same value, so it is non-null exactly when this is true.
        /// </summary>
        internal bool IsuVision_Selected { get { return ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface is uVision_Settings; } }
        /// <summary>
        /// All uVision calls go through this one shared wrapper instance.
        /// </summary>
        private UVSC_Wrapper uVision_Wrapper { get { return UVSC_Wrapper.Instance; } }

        /// <summary>
        /// Runs whether or not uVision is selected: it disposes the wrapper, then removes the
        /// symbol file the wrapper reports, if any.
        /// </summary>
        public override void InterfaceSelected_Default()
        {
            Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            
            string outputFile;
            uVision_Wrapper.DisposeInterface(out outputFile);
            RemoveSymbolFile(outputFile);

            Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Passes the IsAppRunning method itself rather than its current result, together with the
        /// uVision settings, which are non-null here because of the guard.
        /// </summary>
        public override void InterfaceSelected_uVision()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                uVision_Wrapper.InitInterface(Settings, IsAppRunning);
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same pattern as the other uVision commands: guard on the selection, wait cursor, wrapper
        /// call with an out error, alert on non-empty error, then back to the arrow cursor. The
        /// wait cursor stays on while the alert is open.
        /// </summary>
        public override void Execute_Show_uVisionScreenCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                string error;
                uVision_Wrapper.Show_uVisionWindow(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }

                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the wrapper is not asked at all when uVision is not
        /// selected.
        /// </summary>
        public override bool CanExecute_Show_uVisionScreenCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanShow_uVisionWindow();
        }

        /// <summary>
        /// Same guard, cursor and error handling as Execute_Show_uVisionScreenCommand.
        /// </summary>
        public override void Execute_Hide_uVisionScreenCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                string error;
                uVision_Wrapper.Hide_uVisionWindow(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Hide_uVisionScreenCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanHide_uVisionWindow();
        }

        /// <summary>
        /// Exits uVision through the wrapper; errors appear in an alert as for the other commands.
        /// </summary>
        public override void Execute_Exit_uVisionCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                string error;
                uVision_Wrapper.Exit_uVision(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Exit_uVisionCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanExit_uVision();
        }

        /// <summary>
        /// This dialog sets no start folder, and its owner is the current application's main window
        /// rather than Definitions.MainWindow.
        /// </summary>
        public override void Execute_Load_uVisionProjectCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                //Open file dialog.
                var fileDialog = new OpenFileDialog
                {
                    Filter = SupportedFileFormats_uVisionProjects,
                    Title = FileDialogTitle,
                    Multiselect = false
                };

                bool? dialogResult = fileDialog.ShowDialog(System.Windows.Application.Current.MainWindow);

                //If the file was opened sucessfully.
                if (dialogResult == true)
                {
                    var filePath = fileDialog.FileName;
                    // Interactive loads pass true for useWorker; the same flag is passed on to the
                    // symbol browser.
                    Load_uVisionProject(filePath, true);
                }

                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Public so it can also be called with a known path. A path that does not exist returns
        /// silently, and a wrapper error is shown and stops before any symbol file is touched.
        /// </summary>
        public void Load_uVisionProject(string path, bool useWorker)
        {
            string err = null;
            if (File.Exists(path))
            {
                var outputFile = String.Empty;
                // Both values are out parameters. The wrapper fills in the symbol file path
                // and any error text.
                uVision_Wrapper.Load_uVisionProject(path, out outputFile, out err);
                if (!String.IsNullOrEmpty(err))
                {
                    Handle_uVisionError(err);
                    return;
                }

                // Files the wrapper reports are added as ELF symbol files; if the reported path
                // does not exist, even when it is empty, an alert shows that path as its message.
                if (File.Exists(outputFile))
                {
                    //Add the file to the symbol browser.
                    ApplicationSystem.SymbolBrowserSystem.Add_SymbolFile(FileType.ELF_File, outputFile, useWorker, false);
                }
                else
                {
                    Handle_Error_InvalidSymbolFile(outputFile);
                }
            }
        }

        public override bool CanExecute_Load_uVisionProjectCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanLoad_uVisionProject();
        }

        /// <summary>
        /// The reported symbol file is removed before the error is checked, so removal happens even
        /// when the wrapper also returns an error.
        /// </summary>
        public override void Execute_Close_uVisionProjectCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error, outputFile;
                uVision_Wrapper.Close_uVisionProject(out outputFile, out error);
                RemoveSymbolFile(outputFile);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }

                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Close_uVisionProjectCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanClose_uVisionProject();
        }

        /// <summary>
        /// Starts the uVision debugger through the wrapper with the usual guard, cursor and error
        /// alert.
        /// </summary>
        public override void Execute_Start_uVisionDebuggerCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error;
                uVision_Wrapper.Start_uVisionDebugger(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }

                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Start_uVisionDebuggerCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanStart_uVisionDebugger();
        }

        /// <summary>
        /// Stops the debugger; same pattern as the start command.
        /// </summary>
        public override void Execute_Stop_uVisionDebuggerCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error;
                uVision_Wrapper.Stop_uVisionDebugger(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Stop_uVisionDebuggerCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanStop_uVisionDebugger();
        }

        /// <summary>
        /// Starts target execution in uVision; errors are shown in an alert.
        /// </summary>
        public override void Execute_Start_uVisionExecutionCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error;
                uVision_Wrapper.Start_uVisionExecution(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// The misspelled name matches the model property it is assigned to in
        /// InitModelDelegates_uVision.
        /// </summary>
        public override bool CanExectute_Start_uVisionExecutionCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanStart_uVisionExecution();
        }

        public override void Execute_Stop_uVisionExecutionCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error;
                uVision_Wrapper.Stop_uVisionExecution(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }

                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Stop_uVisionExecutionCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanStop_uVisionExecution();
        }

        /// <summary>
        /// Resets execution through the wrapper with the same handling as the other execution
        /// commands.
        /// </summary>
        public override void Execute_Reset_uVisionExecutionCommand()
        {
            if (IsuVision_Selected)
            {
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                string error;
                uVision_Wrapper.Reset_uVisionExecution(out error);
                if (!String.IsNullOrEmpty(error))
                {
                    Handle_uVisionError(error);
                }
                Definitions.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        public override bool CanExecute_Reset_uVisionExecutionCommand()
        {
            return IsuVision_Selected && uVision_Wrapper.CanReset_uVisionExecution();
        }

        /// <summary>
        /// Lets the model enable or disable running the uVision interface based on both the
        /// selection and the wrapper's state.
        /// </summary>
        public override bool CanExecute_Run_uVisionInterface()
        {
            return IsuVision_Selected && uVision_Wrapper.CanExecute_Run_uVisionInterface();
        }

        /// <summary>
        /// A null or empty name is ignored; otherwise the file is removed from the symbol browser
        /// and a workspace-changed message tagged "MenuToolbar_uVision" is sent.
        /// </summary>
        private void RemoveSymbolFile(string outputFile)
        {
            if (!String.IsNullOrEmpty(outputFile))
            {
                ApplicationSystem.SymbolBrowserSystem.RemoveSymbolFile_Complete(outputFile);
                //Update the workspace.
                Definitions.EventAggregator.SendMessage(new NotifyWorkspaceChangedCommand("MenuToolbar_uVision"));
            }
        }

        /// <summary>
        /// Wires each uVision action to the model as an Execute and CanExecute pair, plus the two
        /// interface-selection callbacks; RaiseCanExecuteChanged makes the model call the
        /// CanExecute half again.
        /// </summary>
        private void InitModelDelegates_uVision(ToolbarMenuModel model)
        {
            model.InterfaceSelected_Default_Command = this.InterfaceSelected_Default;
            model.InterfaceSelected_uVision_Command = this.InterfaceSelected_uVision;

            model.Execute_Show_uVisionScreen = this.Execute_Show_uVisionScreenCommand;
            model.CanExecute_Show_uVisionScreen = this.CanExecute_Show_uVisionScreenCommand;

            model.Execute_Hide_uVisionScreen = this.Execute_Hide_uVisionScreenCommand;
            model.CanExecute_Hide_uVisionScreen = this.CanExecute_Hide_uVisionScreenCommand;

            model.Execute_Exit_uVision = this.Execute_Exit_uVisionCommand;
            model.CanExecute_Exit_uVision = this.CanExecute_Exit_uVisionCommand;

            model.Execute_Load_uVisionProject = this.Execute_Load_uVisionProjectCommand;
            model.CanExecute_Load_uVisionProject = this.CanExecute_Load_uVisionProjectCommand;

            model.Execute_Close_uVisionProject = this.Execute_Close_uVisionProjectCommand;
            model.CanExecute_Close_uVisionProject = this.CanExecute_Close_uVisionProjectCommand;

            model.Execute_Start_uVisionDebugger = this.Execute_Start_uVisionDebuggerCommand;
            model.CanExecute_Start_uVisionDebugger = this.CanExecute_Start_uVisionDebuggerCommand;

            model.Execute_Stop_uVisionDebugger = this.Execute_Stop_uVisionDebuggerCommand;
            model.CanExecute_Stop_uVisionDebugger = this.CanExecute_Stop_uVisionDebuggerCommand;

            model.Execute_Start_uVisionExecution = this.Execute_Start_uVisionExecutionCommand;
            model.CanExectute_Start_uVisionExecution = this.CanExectute_Start_uVisionExecutionCommand;

            model.Execute_Stop_uVisionExecution = this.Execute_Stop_uVisionExecutionCommand;
            model.CanExecute_Stop_uVisionExecution = this.CanExecute_Stop_uVisionExecutionCommand;

            model.Execute_Reset_uVisionExecution = this.Execute_Reset_uVisionExecutionCommand;
            model.CanExecute_Reset_uVisionExecution = this.CanExecute_Reset_uVisionExecutionCommand;

            model.CanExecute_Run_uVisionInterface_Command = this.CanExecute_Run_uVisionInterface;
        }
        #endregion

        /// <summary>
        /// Shows the wrapper's error text in a modal alert owned by the main window; the calling
        /// command waits until it is dismissed.
        /// </summary>
        private void Handle_uVisionError(string err)
        {
            var alertWindow = new AlertWindow { Owner = Definitions.MainWindow, Message = err };
            alertWindow.ShowDialog();
        }

        /// <summary>
        /// The alert's message is the symbol file path itself, which may be empty.
        /// </summary>
        private void Handle_Error_InvalidSymbolFile(string outputFile)
        {
            var alertWindow = new AlertWindow { Owner = Definitions.MainWindow, Message = outputFile };
            alertWindow.ShowDialog();
        }

        /// <summary>
        /// Reads the current state at each call, which is why its method reference rather than a
        /// value is given to the wrapper.
        /// </summary>
        private bool IsAppRunning()
        {
            return ApplicationSystem.ApplicationState == ApplicationState.Running;
        }
        #endregion
    }
}
