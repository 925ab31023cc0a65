/*
 * Sets up the application's modules, shell window, dialogs and settings at startup, and drives the
 * run life cycle from the outside. InitApplication creates every module and dispatcher and gives
 * each a back reference to this object. It then builds the shell, restores the default workspace
 * and starts a background update check. Start moves the state from Stopped to Started and Stop
 * moves it back; each time, every module's layout and command availability is refreshed, and the
 * data screens and dispatchers are started or stopped. Closing the main window goes through
 * ShutDown, which may first ask whether to save the workspace. Extra branches handle the Pelrebex
 * edition and the time-limited evaluation licence.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caltalix.Ucprobe.ApplicationSystem.Application.Persistance;
using Caltalix.Ucprobe.ApplicationSystem.Modules;
using Caltalix.Ucprobe.ApplicationSystem.Shell.View;
using Caltalix.Ucprobe.ApplicationSystem.Shell.ViewModel;
using Caltalix.Ucprobe.ApplicationSystem.Tools;
using Caltalix.Ucprobe.ApplicationSystem.Tools.CustomVersion.Pelrebex;
using Caltalix.Ucprobe.ApplicationSystem.Tools.JlinkNotFountError;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
using Caltalix.Ucprobe.Common.NamingService;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Communication.Common.ErrorHandling;
using Caltalix.Ucprobe.ApplicationSystem.SymbolsManagment;
using Caltalix.Ucprobe.ApplicationSystem.Application.Updates;
using Caltalix.Ucprobe.Controls.Common;
using Caltalix.Ucprobe.Controls.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.License.Models;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.Settings.Common;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.DataScreen;
using Microsoft.Practices.Prism.Events;
using Caltalix.Ucprobe.Common.Settings.Target.uVision.API;

namespace Caltalix.Ucprobe.ApplicationSystem.Application
{
    /// <summary>
    /// Owns every module, dispatcher and the shell view model, and is handed to each of them as
    /// ApplicationSystem so they can call back into it. It also answers status bar message requests
    /// by publishing them on the shared event aggregator.
    /// </summary>
    public class AppSystem : IStatusBarMessageRequester
    {
        #region Entities

        /// <summary>
        /// Requester id carried by each StatusBarRequestCommand this class publishes, so its status
        /// bar messages can be told apart from those of other requesters.
        /// </summary>
        private const string EventAggregatorRequesterId = "ApplicationSystem1";
        // let's guarantee that a minute it's over
        private const int TIMER_INTERVAL_STOPPING_TIME_MINUTES = 1;
        /// <summary>
        /// With the minutes constant above, this gives the timer interval of new TimeSpan(0, 0, 1,
        /// 0, 0), which is one minute and zero milliseconds.
        /// </summary>
        private const int TIMER_INTERVAL_STOPPING_TIME_MILLISECONDS = 0;
        /// <summary>
        /// Modal dialog shown to evaluation licence users. SetNagScreen replaces it with a new
        /// instance each time it is shown, so each showing gets a fresh window with the current
        /// main window as owner.
        /// </summary>
        private Tools.NagScreen nagScreen;

        /// <summary>
        /// Shown by ShowWarning_SettingsConfiguration when the SeggerJLinkSettings interface is
        /// selected but has no device. Closing that alert opens the options dialog.
        /// </summary>
        private const string JLINK_ERROR_SETTINGS = "To guarantee the most effective operation of J-Link, selecting your embedded device is recommended." +
            "\n\nThe µC/Probe Settings window provides a list of many embedded devices supported by J-Link.\n\nIf you don't find your device, select a Generic manufacturer and the closest match in terms of Core.";

        /// <summary>
        /// Text of the error window opened by Show_Pelrebex_ResetProblem; closing that window stops
        /// the application.
        /// </summary>
        private const string ERR_PELREBEX_MSG = "It appears the device has been reset and because J-Link does not support an automatic reconnection on hardware reset, " +
            "µC/Probe has stopped monitoring to give you the opportunity to make a manual reconnection by unplugging and plugging back the J-Link cable.";

        #endregion

        #region Constructors

        /// <summary>
        /// Both splash screen callbacks are only stored here and are called later, during startup
        /// and shutdown. The naming service and event aggregator are process-wide statics in
        /// Definitions and must exist before any module is created, because modules publish and
        /// subscribe through them.
        /// </summary>
        public AppSystem(CloseSplashScreen_Delegate closeSplashScreenProcess, SetSplashScreen_Delegate setSplashScreen)
        {
            this.CloseSplashScreen = closeSplashScreenProcess;
            this.SetSplashScreen = setSplashScreen;

            Definitions.NamingService = new NamingService();
            Definitions.EventAggregator = new DispatcherEventAggregator(new EventAggregator());

            // The settings dispatcher exists from construction onward, before any module does.
            // This is why OnSelectedInterfaceChanged checks SymbolBrowserSystem for null.
            this.SettingsDispatcher = new SettingsDispatcher(SetMainWindowLayout, OnSelectedInterfaceChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stopped or Started. Start, Stop and CloseWorkspace change it, and every module's
        /// UpdateLayout receives it.
        /// </summary>
        public ApplicationState ApplicationState { get; set; }
        /// <summary>
        /// Read by Stop to keep the shell in its started layout, and passed along when a workspace
        /// is created or saved.
        /// </summary>
        public bool IsInFullScreenMode { get; set; }
        public bool IsCloudOnlyWorkspace { get; set; }
        #region Application Variables

        public ScreenType SelectedScreenType
        {
            get { return ScreensSystem.SelectedScreenType; }
        }

        public string SelectedScreenId
        {
            get { return ScreensSystem.SelectedScreenId; }
        }

        #endregion

        #region Modules Variables

        public MenuToolbarSystem MenuToolbarSystem { get; set; }
        public WorkspaceExplorerSystem WExplorerSystem { get; set; }
        public ScreensSystem ScreensSystem { get; set; }
        public SymbolBrowserSystem SymbolBrowserSystem { get; set; }
        public ToolboxSystem ToolboxSystem { get; set; }
        public StatusBarSystem StatusBarSystem { get; set; }

        #endregion

        #region MVVM Variables

        public ShellViewModel ShellViewModel { get; set; }

        #endregion

        #region Controls

        public IControlDispatcher ControlDispatcher { get; set; }

        #endregion

        #region SymbolsDispatcher

        public SymbolsDispatcher SymbolsDispatcher { get; set; }

        #endregion

        #region UpdatesDispatcher

        public UpdatesDispatcher UpdatesDispatcher { get; set; }

        #endregion

        #region PersistanceDispatcher

        public PersistanceDispatcher PersistanceDispatcher { get; set; }

        #endregion

        #region SettingsDispatcher

        public SettingsDispatcher SettingsDispatcher { get; set; }

        #endregion

        #region EventHandlers

        #region Public

        public delegate void CloseSplashScreen_Delegate();
        /// <summary>
        /// Called once, in ShutDownApplication, right before the WPF application is shut down.
        /// </summary>
        private CloseSplashScreen_Delegate CloseSplashScreen { get; set; }


        public delegate void SetSplashScreen_Delegate();
        /// <summary>
        /// Called once, in OnStartupApplication, after the shell window has been shown.
        /// </summary>
        private SetSplashScreen_Delegate SetSplashScreen { get; set; }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// The order matters. The modules must exist before the nag screen, timer and shell are set
        /// up, and the update check runs last, when the settings are in place.
        /// </summary>
        public void InitApplication()
        {
            InitApplicationModules();
            InitNagScreenProperties();
            InitTimerProperties();
            OnStartupApplication();
            CheckForAutomaticUpdates();
        }

        /// <summary>
        /// Applies command line options. It does nothing unless ArgumentsConfigured is set, and it
        /// always forces the SeggerJLinkSettings interface as the selected one.
        /// </summary>
        public void SetStartupProperties(StartupArguments arguments)
        {
            if (arguments.ArgumentsConfigured)
            {
                // Setting default communication interface
                foreach (var settings in SettingsDispatcher.CommSettings.Interfaces)
                {
                    settings.IsSelected = false;
                }

                // First throws InvalidOperationException if no interface reports
                // SeggerJLinkSettings. The IsSelected flags were all cleared above, so exactly one
                // interface ends up selected.
                SettingsDispatcher.CommSettings.SelectedInterface = SettingsDispatcher.CommSettings.Interfaces.First(i => i.GetSettingsType() == SettingsType.SeggerJLinkSettings);
                SettingsDispatcher.CommSettings.SelectedInterface.IsSelected = true;

                SeggerJLinkSettings jlinkSettings = SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;

                // The cast is null if the interface found by type is not a SeggerJLinkSettings
                // object; then none of the options below are applied.
                if(jlinkSettings != null)
                {
                    if(arguments.Workspace_Configured)
                    {
                        PersistanceDispatcher.Load(arguments.Workspace_Path);
                    }
                    else if (arguments.Create_Workspace_Command)
                    {
                        // The new workspace is loaded only when creating it reports success.
                        if (PersistanceDispatcher.Create_New_Workspace(arguments.Workspace_Path, IsInFullScreenMode))
                        {
                            PersistanceDispatcher.Load(arguments.Workspace_Path);
                        }
                    }
                    // A symbol file from the command line is added as an ELF file only when no
                    // workspace path was given to load. A create-workspace command without a
                    // workspace path still adds it.
                    if(arguments.SymbolFile_Configured && !arguments.Workspace_Configured)
                    {
                        SymbolBrowserSystem.Add_SymbolFile(FileType.ELF_File, arguments.SymbolFile_Path, false, false);
                    }
                    if(arguments.DeviceName_Configured)
                    {
                        // Selects the device named on the command line, paired with a fixed
                        // manufacturer string, and saves the settings at once, as each option
                        // below also does.
                        jlinkSettings.SetSelectedDevice(arguments.DeviceName_Value, "Silicon Labs");
                        SaveSettings();
                    }
                    int aux_speed;
                    // A speed that does not parse as an integer is ignored silently. For example,
                    // "4000" sets a speed of 4000, while "fast" leaves the speed unchanged.
                    if(arguments.Speed_Configured && int.TryParse(arguments.Speed_Value, out aux_speed))
                    {
                        jlinkSettings.SetSpeed(aux_speed);
                        SaveSettings();
                    }
                    if(arguments.Interface_Configured)
                    {
                        // Converts the interface text from the command line into a JLinkType
                        // through the settings dispatcher.
                        jlinkSettings.JLinkType = SettingsDispatcher.GetJLinkType(arguments.Interface_Value);
                        SaveSettings();
                    }

                    // Reloads the communication settings after they are saved; in the Pelrebex
                    // edition this can overwrite the device set above with the chip family's core.
                    LoadCommunicationSettings();
                    if(arguments.Create_Workspace_Command)
                    {
                        // A workspace made by the create command is saved only after all the
                        // settings above have been applied.
                        MenuToolbarSystem.SaveWorkspace();
                    }
                    if(arguments.Run_Current_Workspace)
                    {
                        // Starts a run at once, as the Run toolbar command does.
                        MenuToolbarSystem.Run();
                    }
                }
            }
        }

        public void LoadInternetSettings()
        {
            SettingsDispatcher.LoadInternetSettings();
        }

        /// <summary>
        /// Loads the stored communication settings. In the Pelrebex edition it then overrides the
        /// J-Link device with the core that matches the selected chip family.
        /// </summary>
        public void LoadCommunicationSettings()
        {
            SettingsDispatcher.LoadCommunicationSettings();

            if( LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex )
            {
                SetPelrebexDeviceOnJLinkSettings(Pelrebex_Properties.FamilyChip);
            }
        }

        /// <summary>
        /// Public entry point, also handed to SettingsDispatcher as a callback. It applies the
        /// layout for whichever interface is selected at the moment it is called.
        /// </summary>
        public void SetMainWindowLayout()
        {
            SetMainWindowLayout(SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType());
        }

        public Shell.View.Shell GetShell()
        {
            return ShellViewModel.ShellView;
        }

        /// <summary>
        /// Does nothing unless the application is Stopped. For the SeggerJLinkSettings interface a
        /// device must be chosen first; without one, a warning is shown instead of starting.
        /// </summary>
        public void Start()
        {
            if (ApplicationState == ApplicationState.Stopped)
            {
                if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
                {
                    CheckPrerequisites_PelrebexVersion();
                    // The Pelrebex edition never starts collection here; its prerequisite check
                    // takes over the start.
                    return;
                }

                if (CheckConnectionSettings())
                {
                    StartCollectingData();
                }
                else
                {
                    ShowWarning_SettingsConfiguration();
                }
            }
        }

        /// <summary>
        /// Called after the settings check passes. Evaluation licence users first see a modal nag
        /// screen, and the one-minute stop timer starts only after it is dismissed.
        /// </summary>
        internal void StartCollectingData()
        {
            try
            {
                // if it is freeware version, in a minute it stops...
                if (LicenseDefinitions.LicenseObjects.Version == LicenseDefinitions.Version.Evaluation_Educational)
                {
                    SetNagScreenForStart();
                    _timerForEducationalVersion.Start();
                }

                // The driver and DLL checks can fail after the nag screen and timer were already
                // set up. In that case the state stays Stopped, and a timer tick finding Stopped
                // does nothing.
                if (CheckForConnectionRequisites())
                {
                    // The state is set before the layouts are refreshed, so that every module sees
                    // Started. The data screens are started before the dispatchers begin
                    // communicating.
                    ApplicationState = ApplicationState.Started;
                    RaiseCanExecuteChangeInModules();

                    ShellViewModel.UpdateLayout(ApplicationState);
                    ScreensSystem.UpdateLayout(ApplicationState);
                    MenuToolbarSystem.UpdateLayout(ApplicationState);
                    WExplorerSystem.UpdateLayout(ApplicationState);
                    ToolboxSystem.UpdateLayout(ApplicationState);
                    SymbolBrowserSystem.UpdateLayout(ApplicationState);
                    SetStart_Screens();

                    ControlDispatcher.Start();
                    // The symbols dispatcher must receive the current communication settings
                    // before its Start call.
                    SymbolsDispatcher.SetCommunicationSettings(SettingsDispatcher.CommSettings);
                    SymbolsDispatcher.Start();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Does nothing unless the application is Started. The state is switched first so that the
        /// Pelrebex stop and every module refresh see Stopped. The screens are then stopped before
        /// the symbols and control dispatchers, the reverse of the start order.
        /// </summary>
        public void Stop()
        {
            if (ApplicationState == ApplicationState.Started)
            {
                ApplicationState = ApplicationState.Stopped;

                if( LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex )
                {
                    Stop_PelrebexVersion();
                }

                RaiseCanExecuteChangeInModules();

                ScreensSystem.UpdateLayout(ApplicationState);
                MenuToolbarSystem.UpdateLayout(ApplicationState);
                WExplorerSystem.UpdateLayout(ApplicationState);
                ToolboxSystem.UpdateLayout(ApplicationState);
                SymbolBrowserSystem.UpdateLayout(ApplicationState);
                // In full-screen mode the shell keeps its started layout even though the modules
                // switch to stopped.
                ShellViewModel.UpdateLayout(IsInFullScreenMode ? ApplicationState.Started : ApplicationState.Stopped);
                MenuToolbarSystem.SetFullScreenMode(IsInFullScreenMode);
                
                SetStop_Screens();
                SymbolsDispatcher.Stop();
                ControlDispatcher.Stop();
                // Evaluation licence users get the stop timer halted and see the nag screen again
                // after every stop.
                if (LicenseDefinitions.LicenseObjects.Version == LicenseDefinitions.Version.Evaluation_Educational)
                {
                    _timerForEducationalVersion.Stop();

                    SetNagScreenForStart();
                    SetNagScreenForStop();
                }
            }
        }

        /// <summary>
        /// Only DataScreen screens that are DataScreenModel instances and already have a view model
        /// are started; any other screen is skipped.
        /// </summary>
        private void SetStart_Screens()
        {
            foreach (UserScreen screen in ScreensSystem.CurrentUserScreens)
            {
                if (screen.ScreenType == ScreenType.DataScreen)
                {
                    DataScreenModel dataScreen = screen as DataScreenModel;
                    DataScreenModel auxDataScreen = dataScreen;
                    if (dataScreen != null)
                    {
                        if (auxDataScreen.ViewModelReference != null)
                        {
                            auxDataScreen.ViewModelReference.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The stopping counterpart of SetStart_Screens, filtering screens in the same way.
        /// </summary>
        private void SetStop_Screens()
        {
            foreach (UserScreen screen in ScreensSystem.CurrentUserScreens)
            {
                if (screen.ScreenType == ScreenType.DataScreen)
                {
                    DataScreenModel dataScreen = screen as DataScreenModel;
                    DataScreenModel auxDataScreen = dataScreen;
                    if (dataScreen != null)
                    {
                        if (auxDataScreen.ViewModelReference != null)
                        {
                            auxDataScreen.ViewModelReference.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is only used in the freeware version. Its goal it stop the 
        /// application after a delay.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerForEducationalVersion_Tick(object sender, EventArgs e)
        {
            // The DispatcherTimer keeps firing every minute, so this check ignores ticks that
            // arrive while the application is already stopped.
            if (ApplicationState == ApplicationState.Started)
            {
                Stop();
            }
        }

        /// <summary>
        /// Shutdown without cancel arguments skips the save prompt completely and closes at once.
        /// </summary>
        public void ShutDown()
        {
            ShutDown(null);
        }

        /// <summary>
        /// With cancel arguments (from the main window's Closing event) and unsaved workspace
        /// changes, the decision is left to the confirmation dialog; otherwise shutdown goes ahead
        /// right away.
        /// </summary>
        private void ShutDown(CancelEventArgs e)
        {
            if (e != null)
            {
                if (PersistanceDispatcher.WorkspaceNeedsToBeSaved)
                {
                    ShowWindowToConfirmSaveOverTheWorkspace(e);
                }
                else
                {
                    ShutDownApplication(e);
                }
            }
            else
            {
                ShutDownApplication(null);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Shuts the control dispatcher down, saves settings, stops the symbols dispatcher, records
        /// the last run time and releases the interface objects, in that order, before the WPF
        /// application is ended.
        /// </summary>
        private void ShutDownApplication(CancelEventArgs e)
        {
            ControlDispatcher.CloseApplication();
            SettingsDispatcher.PerformSavingProcess();
            SymbolsDispatcher.ShutDown();
            SaveLastDateToPreventUserFromChangingDate();
            CommonInterfacesObjects.ShutdownInterfaceObjects();

            if (e != null)
            {
                // Clears any cancel request so the main window's Closing event lets the window
                // close.
                e.Cancel = false;
            }
            
            CloseSplashScreen();

            System.Windows.Application.Current.Shutdown();

            GC.Collect();
            GC.WaitForPendingFinalizers();

        }

        /// <summary>
        /// Copies the time read from the internet into the last-run time, so it is kept at
        /// shutdown. If no internet time was obtained, the earlier last-run value is left as it
        /// was.
        /// </summary>
        private void SaveLastDateToPreventUserFromChangingDate()
        {
            if (Licensing.Shared.Definitions.TimeFromInternetInUniversalTime.HasValue)
            {
                Licensing.Shared.Definitions.TimeLastTimeProbeRanInUniversalTime = Licensing.Shared.Definitions.TimeFromInternetInUniversalTime;
            }
        }

        /// <summary>
        /// The dialog is modal, so ConfirmWindowClosed runs and decides on shutdown before
        /// ShowDialog returns to the closing handler. The cancel arguments travel with the dialog
        /// so that handler can keep the window open.
        /// </summary>
        private void ShowWindowToConfirmSaveOverTheWorkspace(CancelEventArgs e)
        {
            ConfirmSaveWorkspaceWindow confirmSaveWorkspaceWindow = new ConfirmSaveWorkspaceWindow
            {
                Owner = Definitions.MainWindow
            };

            confirmSaveWorkspaceWindow.Closed += ConfirmWindowClosed;
            confirmSaveWorkspaceWindow.CancelEvent = e;
            confirmSaveWorkspaceWindow.SetMessage("Do you want to save changes you made to current workspace?");

            confirmSaveWorkspaceWindow.ShowDialog();
        }

        private void ConfirmWindowClosed(object sender, EventArgs e)
        {
            ConfirmSaveWorkspaceWindow confirmSaveWorkspaceWindow = sender as ConfirmSaveWorkspaceWindow;
            if (confirmSaveWorkspaceWindow != null)
            {
                // Save closes the application only if the workspace really got saved. Cancel keeps
                // the window open with nothing shut down. Any other result shuts down without
                // saving.
                switch (confirmSaveWorkspaceWindow.Result)
                {
                    case ConfirmSaveWorkspaceWindow.WindowResult.Save:
                        MenuToolbarSystem.SaveWorkspace();
                        // A cancelled Save As keeps the main window open, as Cancel does.
                        if (!PersistanceDispatcher.IsWorkspaceSaved)
                        {
                            confirmSaveWorkspaceWindow.CancelEvent.Cancel = true;
                            break;
                        }
                        ShutDownApplication(confirmSaveWorkspaceWindow.CancelEvent);
                        break;
                    case ConfirmSaveWorkspaceWindow.WindowResult.Cancel:
                        confirmSaveWorkspaceWindow.CancelEvent.Cancel = true;
                        break;
                    default:
                        ShutDownApplication(confirmSaveWorkspaceWindow.CancelEvent);
                        break;
                }
            }
            else
            {
                // A sender of another type still shuts the application down, without cancel
                // arguments.
                ShutDownApplication(null);
            }
        }

        #endregion

        #endregion

        #region IStatusBarMessageRequester

        /// <summary>
        /// The message is not written to the status bar directly. It is published as a
        /// StatusBarRequestCommand on the event aggregator for the status bar module to handle.
        /// </summary>
        public void SetStatusBarMessage(MessagePosition position, string message, bool status)
        {
            var statusBarRequest = new StatusBarRequestCommand(EventAggregatorRequesterId)
            {
                Position = position,
                Message = message,
                Status = status
            };

            Definitions.EventAggregator.SendMessage(statusBarRequest);
        }

        #endregion

        /// <summary>
        /// Safe to call before the settings dispatcher exists; in that case nothing is saved.
        /// </summary>
        public void SaveSettings()
        {
            if (SettingsDispatcher != null)
                SettingsDispatcher.PerformSavingProcess();
        }

        /// <summary>
        /// Closing-event handler of the main window. The window placement is recorded after
        /// ShutDown has decided whether closing goes ahead, and it is recorded in both cases.
        /// </summary>
        public virtual void MainWindowClosing(object sender, CancelEventArgs e)
        {
            ShutDown(e);
            ShellViewModel.SetWindowPlacement();
        }

        #region Methods

        #region Public

        /// <summary>
        /// Tells each of the six modules to re-evaluate its commands' CanExecute after a state or
        /// layout change.
        /// </summary>
        internal void RaiseCanExecuteChangeInModules()
        {
            WExplorerSystem.RaiseCanExecuteChanged();
            ScreensSystem.RaiseCanExecuteChanged();
            MenuToolbarSystem.RaiseCanExecuteChanged();
            SymbolBrowserSystem.RaiseCanExecuteChanged();
            ToolboxSystem.RaiseCanExecuteChanged();
            StatusBarSystem.RaiseCanExecuteChanged();
        }


        /// <summary>
        /// Shows the busy indicator, then pumps the WPF dispatcher 500 times. Each Invoke of an
        /// empty action at Background priority returns only after queued work of higher priority,
        /// such as rendering, has run. This lets the indicator appear even when the caller keeps
        /// the UI thread busy.
        /// </summary>
        internal void SetBusyIndicator(string text, bool isBusy, double progressValue)
        {
            ShellViewModel.SetBusyIndicator(text, isBusy, progressValue);

            for (int i = 0; i < 500; i++)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                System.Threading.Thread.Sleep(0);
            }
        }

        internal void SetBusyIndicator_SymbolBrowser(string text, bool isBusy, double progressValue, bool isInitCall = false)
        {
            ShellViewModel.SetBusyIndicator_SymbolBrowser(text, isBusy, progressValue, isInitCall);
        }

        /// <summary>
        /// CheckLicenceStatus always returns ApplicationVersion.Full, so this does too.
        /// </summary>
        internal ApplicationVersion GetApplicationVersion()
        {
            return CheckLicenceStatus();
        }

        /// <summary>
        /// Replaces the current workspace with an empty default one. The old one is closed, the
        /// explorer is reset, a single data screen is added and the docking layout is reset.
        /// </summary>
        internal void AddDefaultWorkspace()
        {
            CloseWorkspace();
            WExplorerSystem.InitDefaultWorkspace();
            LoadDefaultWorkspace();
            ShellViewModel.ResetDockingLayout();
        }

        internal void CloseCurrentWorkspace()
        {
            AddDefaultWorkspace();
        }

        #endregion

        #region Private

        /// <summary>
        /// Forces the state to Stopped without going through Stop. Any open uVision project is
        /// closed before the persisted symbol browser, screens, explorer and nodes are deleted.
        /// </summary>
        private void CloseWorkspace()
        {
            ApplicationState = ApplicationState.Stopped;
            CloseSpecialAddedObjects();

            PersistanceDispatcher.DeleteCurrentSymbolBrowser();
            PersistanceDispatcher.DeleteCurrentScreens();
            PersistanceDispatcher.DeleteCurrentWorkspaceExplorer();
            PersistanceDispatcher.DeleteCurrentNodes();

            MenuToolbarSystem.UpdateLayout(ApplicationState);
            ScreensSystem.UpdateLayout(ApplicationState);
        }

        internal void SaveWorkspace(string fileName, bool isSaveAsCall)
        {
            PersistanceDispatcher.Save(fileName, isSaveAsCall, IsInFullScreenMode);
        }

        internal void LoadWorkspace(string fileName)
        {
            PersistanceDispatcher.Load(fileName);
        }

        #region Updates

        /// <summary>
        /// The check runs on a thread pool task so that startup is not held up by network access.
        /// The proxy is read when the task runs, not when it is queued.
        /// </summary>
        internal void CheckForAutomaticUpdates()
        {
            if(SettingsDispatcher.GeneralSettings.IsCheckForUpdatesEnabled)
            {
                Task.Factory.StartNew(() =>
                {
                    UpdatesDispatcher.CheckForUpdatesSilently(SettingsDispatcher.GeneralSettings.Proxy);
                });
            }
        }

        /// <summary>
        /// Manual counterpart of the automatic check. It runs whatever the update setting is, also
        /// on a background task.
        /// </summary>
        internal void CheckForUpdates()
        {
            Task.Factory.StartNew(() =>
            {
                UpdatesDispatcher.CheckForUpdates(SettingsDispatcher.GeneralSettings.Proxy);
            });
        }

        #endregion

        internal void CloseApplication()
        {
            ShellViewModel.Dispose();
            ShellViewModel.Close();
        }

        #endregion

        #region Initializations
        /// <summary>
        /// Created once in InitTimerProperties. It is started on each evaluation licence start and
        /// stopped on each stop.
        /// </summary>
        private DispatcherTimer _timerForEducationalVersion;

        private void InitTimerProperties()
        {
            _timerForEducationalVersion = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, TIMER_INTERVAL_STOPPING_TIME_MINUTES, 0, TIMER_INTERVAL_STOPPING_TIME_MILLISECONDS)
            };
            // The tick stops a running session one minute after the timer was started.
            _timerForEducationalVersion.Tick += TimerForEducationalVersion_Tick;
        }

        /// <summary>
        /// Creates the first nag screen during InitApplication. It is replaced again each time the
        /// nag screen is shown.
        /// </summary>
        private void InitNagScreenProperties()
        {
            SetNagScreen();
        }

        private void SetNagScreen()
        {
            nagScreen = new Tools.NagScreen
            {
                Owner = Definitions.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
        }

        private void SetNagScreenForStart()
        {
            SetNagScreen();
            nagScreen.ShowDialog();
        }

        private void SetNagScreenForStop()
        {
            nagScreen.Close();
        }

        /// <summary>
        /// SymbolBrowserSystem and ScreensSystem must be built before the ControlDispatcher,
        /// because their methods are bound to its commands before InitProperties runs. The symbols
        /// singleton is then routed to the new SymbolsDispatcher.
        /// </summary>
        private void InitApplicationModules()
        {
            MenuToolbarSystem = new MenuToolbarSystem { ApplicationSystem = this };
            WExplorerSystem = new WorkspaceExplorerSystem { ApplicationSystem = this };
            ScreensSystem = new ScreensSystem { ApplicationSystem = this };
            SymbolBrowserSystem = new SymbolBrowserSystem { ApplicationSystem = this };
            ToolboxSystem = new ToolboxSystem { ApplicationSystem = this };
            StatusBarSystem = new StatusBarSystem { ApplicationSystem = this };

            ControlDispatcher = new ControlDispatcher(SettingsDispatcher);
            ControlDispatcher.GetSymbolInformationCommand = SymbolBrowserSystem.GetSymbolInformation;
            ControlDispatcher.GetFirstScreenUniqueIdCommand = ScreensSystem.GetFirstScreenUniqueId;
            ControlDispatcher.InitProperties();

            SymbolsDispatcher = new SymbolsDispatcher{ApplicationSystem = this};
            ShellViewModel = new ShellViewModel{ShellModel = this};

            ApplicationState = ApplicationState.Stopped;
            IsInFullScreenMode = false;
            IsCloudOnlyWorkspace = false;

            PersistanceDispatcher = new PersistanceDispatcher{ApplicationSystem = this};
            UpdatesDispatcher = new UpdatesDispatcher{ApplicationSystem = this};

            SendSymbolsToSymbolsDispatcher.Instance.AddSymbols_Command = SymbolsDispatcher.OnCommunicationRequestCommand;
        }

        /// <summary>
        /// Order matters here. The shell and main window must exist before modules are placed in
        /// it, and dialogs use Definitions.MainWindow as their owner. The licence message is shown
        /// only after the shell is visible and the splash callback has run.
        /// </summary>
        private void OnStartupApplication()
        {

            InitShell();
            InitializeModules();
            SetModulesInShell();
            SetAdditionalModules();
            SubscribeToCommands();
            LoadDefaultWorkspace();
            SetStatusBarMessage(MessagePosition.Left, "Stopped", false);
            
            ShellViewModel.ShellView.Show();

            SetSplashScreen();

            Check_LicenseStatusMessage();

            MenuToolbarSystem.UpdateLayout(ApplicationState);
            ScreensSystem.UpdateLayout(ApplicationState);
        }

        private void Check_LicenseStatusMessage()
        {
            try
            {
                // Licence reminders are shown only in the standard edition, and only for the first
                // active licence that renews automatically and has an expiry date.
                if( LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None )
                {
                    // Check the activation licenses
                    Licensing.Shared.Data.License[] activationLicenses = Licensing.Shared.Definitions.AppLicenses.GetLicenses();
                    if( activationLicenses.Any() )
                    {
                        Licensing.Shared.Data.License active_license = activationLicenses.FirstOrDefault(l => l.IsActive == true);
                        if( active_license != null )
                        {
                            DisplayLicense displayLicensedata = new DisplayLicense(active_license);

                            if( displayLicensedata != null )
                            {
                                if( active_license.IsActive && active_license.IsAutoRecuring )
                                {
                                    if( active_license.ExpirationDate.HasValue )
                                    {
                                        if( active_license.IsExpired )
                                        {
                                            DateTime expirationDateLocal = active_license.ExpirationDate.Value;
                                            expirationDateLocal = expirationDateLocal.ToLocalTime();
                                            Show_LicenseExpiredMessage(expirationDateLocal.ToShortDateString());
                                        }
                                        else
                                        {
                                            string daysRemaining = displayLicensedata.DaysRemeining;
                                            int daysRemainingNumber;

                                            // The warning appears only for 1 to 30 remaining days.
                                            // For example, "12" shows a warning, while "0", "45"
                                            // or text that does not parse show nothing.
                                            if( !string.IsNullOrEmpty(daysRemaining) && int.TryParse(daysRemaining, out daysRemainingNumber) )
                                            {
                                                if( daysRemainingNumber <= 30 && daysRemainingNumber > 0 )
                                                {
                                                    Show_LicenseWarningMessage(daysRemainingNumber);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void Show_LicenseWarningMessage(int daysRemaining)
        {
            // One day uses the singular: 1 gives "1 day" and 3 gives "3 days".
            string daysOrDay = daysRemaining > 1 ? "days" : "day";
            License_StatusWindow licenseStatusMessage = new License_StatusWindow($"Your µC/Probe license will expire in {daysRemaining} {daysOrDay}");
            licenseStatusMessage.Owner = Definitions.MainWindow;
            licenseStatusMessage.ShowDialog();
        }

        private void Show_LicenseExpiredMessage(string expirationDate)
        {
            License_StatusWindow licenseStatusMessage = new License_StatusWindow($"The license has expired on {expirationDate}");
            licenseStatusMessage.Owner = Definitions.MainWindow;
            licenseStatusMessage.ShowDialog();
        }

        private void InitShell()
        {
            ShellViewModel.Init();
            ShellViewModel.ApplicationHeader = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle;
            ShellViewModel.ApplicationSystem = this;
            // The shell view becomes both the global owner used by every dialog here and the WPF
            // application's main window.
            Definitions.MainWindow = ShellViewModel.ShellView;
            System.Windows.Application.Current.MainWindow = ShellViewModel.ShellView;
        }

        private void InitializeModules()
        {
            WExplorerSystem.InitModule();
            SymbolBrowserSystem.InitModule();
            MenuToolbarSystem.InitModule();
            StatusBarSystem.InitModule();
            ToolboxSystem.InitModule();
            ScreensSystem.InitModule();
        }

        /// <summary>
        /// Only the Pelrebex edition adds an extra view, the family selector, to the docking area.
        /// </summary>
        private void SetAdditionalModules()
        {
            if( LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex )
            {
                SetAdditionalModules_PelrebexVersion();
            }
        }

        private void SetModulesInShell()
        {
            ShellViewModel.AddMenuViewToMainWindow(MenuToolbarSystem.GetModuleView());
            ShellViewModel.AddStatusBarViewToMainWindow(StatusBarSystem.GetModuleView());
            ShellViewModel.AddViewToMainDockingElement(SymbolBrowserSystem.GetModuleView());
            ShellViewModel.AddViewToMainDockingElement(WExplorerSystem.GetModuleView());
            ShellViewModel.AddViewToMainDockingElement(ToolboxSystem.GetModuleView());
        }

        private void SubscribeToCommands()
        {
            // Unsubscribing first means that calling this again still leaves exactly one
            // OnSaveSettingsCommand subscription.
            Definitions.EventAggregator.Unsubscribe<SaveSettingsCommand>(OnSaveSettingsCommand);
            Definitions.EventAggregator.Subscribe<SaveSettingsCommand>(OnSaveSettingsCommand);
        }

        private void OnSaveSettingsCommand(SaveSettingsCommand command)
        {
            SaveSettings();
        }

        /// <summary>
        /// The default workspace is a single data screen.
        /// </summary>
        private void LoadDefaultWorkspace()
        {
            ScreensSystem.AddScreen(ScreenType.DataScreen);
        }
        #endregion

        #region Licences

        private ApplicationVersion CheckLicenceStatus()
        {
            return ApplicationVersion.Full;
        }

        #endregion

        #region Validations

        private void ShowWarning_SettingsConfiguration()
        {
            // The alert and the options dialog that follows appear only for the
            // SeggerJLinkSettings interface; for other interfaces nothing is shown.
            if (SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType() == SettingsType.SeggerJLinkSettings )
            {
                AlertWindow todoWindow = new AlertWindow
                {
                    Owner = Definitions.MainWindow,
                    Message = JLINK_ERROR_SETTINGS
                };

                todoWindow.Closed += AlertWindow_Closed;

                todoWindow.ShowDialog();
            }
        }

        private void AlertWindow_Closed(object sender, EventArgs e)
        {
            MenuToolbarSystem.ShowOptionsDialog();
        }

        /// <summary>
        /// Only the SeggerJLinkSettings interface can fail this check, and only when its
        /// SelectedDevice is null. Every other interface passes.
        /// </summary>
        private bool CheckConnectionSettings()
        {
            var aux = true;

            if (SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType() == SettingsType.SeggerJLinkSettings)
            {
                var jLinkSettings = SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;
                if (jLinkSettings != null)
                {
                    aux = jLinkSettings.SelectedDevice != null;
                }
            }
            
            return aux;
        }

        /// <summary>
        /// The driver is checked first, and the DLL path only if the driver is found, so at most
        /// one error dialog is shown per start.
        /// </summary>
        private bool CheckForConnectionRequisites()
        {
            var aux = true;

            if (SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType() == SettingsType.SeggerJLinkSettings)
            {
                aux = CheckForJLinkRequisitesRelatedWithDriver();
                if(aux)
                {
                    aux = CheckForJLinkRequisitesRelatedWithPath();
                }
            }

            return aux;
        }

        /// <summary>
        /// File.Exists is used, so DllFolder must name an existing file; null becomes an empty
        /// string, which fails. On failure the default location is set and checked again, and the
        /// error dialog appears only if that also fails.
        /// </summary>
        private bool CheckForJLinkRequisitesRelatedWithPath()
        {
            bool isJlinkDllFolderCorrect = false;
            var jLinkSettings = SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;
            if (jLinkSettings != null)
            {
                isJlinkDllFolderCorrect = File.Exists(jLinkSettings.DllFolder ?? string.Empty);
            }

            // Check for default...
            if (!isJlinkDllFolderCorrect && jLinkSettings != null)
            {
                jLinkSettings.SetTheDefaultSeggerJLinkDllFolder();
                isJlinkDllFolderCorrect = File.Exists(jLinkSettings.DllFolder ?? string.Empty);
                if (!isJlinkDllFolderCorrect)
                {
                    ShowConnectionRequisitesErrorMessageRelatedWithPath();
                }
            }

            return isJlinkDllFolderCorrect;
        }

        /// <summary>
        /// A settings object that is not a SeggerJLinkSettings counts as not installed and also
        /// shows the driver error dialog.
        /// </summary>
        private bool CheckForJLinkRequisitesRelatedWithDriver()
        {
            var isJlinkInstalled = false;
            var jLinkSettings = SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;
            if (jLinkSettings != null)
            {
                isJlinkInstalled = jLinkSettings.IsJLinkInstalled();
            }

            if (!isJlinkInstalled)
            {
                ShowConnectionRequisitesErrorMessageRelatedWithDriver();
            }

            return isJlinkInstalled;
        }

        private void ShowConnectionRequisitesErrorMessageRelatedWithDriver()
        {
            var dialog = new ErrorJlinkNotFound
                             {
                                 Owner = Definitions.MainWindow
                             };
            dialog.ShowDialog();
        }

        private void ShowConnectionRequisitesErrorMessageRelatedWithPath()
        {
            var message = new ErrorJlinkDllNotFound
                              {
                                  Owner = Definitions.MainWindow
                              };

            message.ShowDialog();
        }

        /// <summary>
        /// The uVisionSettings interface gets its own menu layout and every other interface gets
        /// the default one. The symbol browser and screens receive the interface type either way,
        /// and commands are refreshed afterwards.
        /// </summary>
        private void SetMainWindowLayout(SettingsType settings)
        {
            if (settings == SettingsType.uVisionSettings)
            {
                MenuToolbarSystem.Set_uVision_Layout();
            }
            else
            {
                MenuToolbarSystem.Set_Default_Layout();
            }

            SymbolBrowserSystem.Set_SymbolBrowser_Layout(settings);
            ScreensSystem.Set_Screens_Layout(settings);
            RaiseCanExecuteChangeInModules();
        }

        /// <summary>
        /// Closes an open uVision project through the menu command. This is done only while that
        /// interface is selected and a project name is set.
        /// </summary>
        private void CloseSpecialAddedObjects()
        {
            SettingsType currentTargetInterfaceSelected = SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType();
            if( currentTargetInterfaceSelected == SettingsType.uVisionSettings && !string.IsNullOrEmpty(UVSC_Wrapper.Instance.CurrentUVisionProject) )
            {
                MenuToolbarSystem.Execute_Close_uVisionProjectCommand();
            }

        }

        /// <summary>
        /// Called by SettingsDispatcher. A call that arrives before InitApplicationModules has
        /// created the symbol browser is skipped.
        /// </summary>
        private void OnSelectedInterfaceChanged(SettingsType currentInterface)
        {
            if (SymbolBrowserSystem != null)
            {
                SymbolBrowserSystem.OnSelectedInterfaceChanged(currentInterface);
            }
        }

        #endregion

        #region Pelrebex specific methods 

        /// <summary>
        /// Set only in the Pelrebex edition, by SetAdditionalModules_PelrebexVersion, and null
        /// otherwise.
        /// </summary>
        internal Pelrebex_Version_Properties Pelrebex_Properties { get; set; }

        internal void Show_Pelrebex_ResetProblem()
        {
            ComError messageWindow = new ComError("JLink Driver Error", ERR_PELREBEX_MSG) { Owner = Definitions.MainWindow };
            messageWindow.Closed += Window_Closed;
            messageWindow.ShowDialog();
        }

        /// <summary>
        /// Closing the reset error window always stops the application; Stop itself does nothing if
        /// the application is already stopped.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Only the exact texts "XMC_1000" and "XMC_4000" change the family; any other value, or
        /// missing Pelrebex properties, leaves it unchanged.
        /// </summary>
        internal void SetPelrebexFamily(string familyValue)
        {
            if( Pelrebex_Properties != null )
            {
                switch( familyValue )
                {
                    case "XMC_1000":
                        Pelrebex_Properties.FamilyChip = XMC_Family.XMC_1000;
                        break;
                    case "XMC_4000":
                        Pelrebex_Properties.FamilyChip = XMC_Family.XMC_4000;
                        break;
                } 
            }
        }

        private void SetAdditionalModules_PelrebexVersion()
        {
            Pelrebex_Properties = new Pelrebex_Version_Properties(this);

            if( Pelrebex_Properties.FamilySelectorView != null )
            {
                ShellViewModel.AddViewToMainDockingElement(Pelrebex_Properties.FamilySelectorView);
            }
        }

        /// <summary>
        /// XMC_1000 selects a generic Cortex-M0 and XMC_4000 a generic Cortex-M4. Any other family
        /// leaves the device as it is but still saves. Nothing happens unless the selected
        /// interface is SeggerJLinkSettings.
        /// </summary>
        internal void SetPelrebexDeviceOnJLinkSettings(XMC_Family _chipFamily)
        {
            ISettings jLinkSettings = SettingsDispatcher.CommSettings.SelectedInterface;

            if( jLinkSettings is SeggerJLinkSettings )
            {
                SeggerJLinkSettings refJlinkSettings = jLinkSettings as SeggerJLinkSettings;

                if( _chipFamily == XMC_Family.XMC_1000 )
                {
                    refJlinkSettings.SetSelectedDevice("Cortex-M0","Generic");
                }
                else if( _chipFamily == XMC_Family.XMC_4000 )
                {
                    refJlinkSettings.SetSelectedDevice("Cortex-M4", "Generic" );
                }

                // Save the settings
                SettingsDispatcher.PerformSavingProcess();
            }

        }

        private void CheckPrerequisites_PelrebexVersion()
        {
            // A family value of zero is treated as no family chosen. The user is asked to pick
            // one, and the prerequisite check and start are skipped.
            if( (int)Pelrebex_Properties.FamilyChip == 0)
            {
                AlertWindow noFamilyMessage = new AlertWindow
                {
                    Owner = Definitions.MainWindow,
                    Message = "Please select one of the Pelrebex XMC Microcontroller Families to proceed."
                };
                noFamilyMessage.ShowDialog();
                return;
            }
            Pelrebex_Properties.CheckPrerequisites();
        }

        /// <summary>
        /// Called from Stop after the state is set to Stopped. It does nothing outside the Pelrebex
        /// edition, where the properties are null.
        /// </summary>
        private void Stop_PelrebexVersion()
        {
            if( Pelrebex_Properties != null )
            {
                Pelrebex_Properties.Stop();
            }
        }

        #endregion

        #endregion
    }
}
