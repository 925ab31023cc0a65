namespace Caltalix.Ucprobe
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Caltalix.Ucprobe.ApplicationSystem.Application;
    using Caltalix.Ucprobe.ErrorReporting.View;
    using Caltalix.Ucprobe.Infrastructure.License;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Util;

    using SciChart.Charting.Visuals;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Constructor

        public App()
        {
        }

        #endregion

        #region Fields 

        private const bool BETA_VERSION = false;

        private const LicenseDefinitions.SpecialProbeVersion CUSTOM_PROBE_VERSION = LicenseDefinitions.SpecialProbeVersion.None;

        private const double SPLASH_SCREEN_CLOSING_TIMEOUT = 2;

        private readonly string[] Valid_Start_Commands = { "s", "d", "f", "i", "w", "h", "v", "r" };

        /// <summary>
        /// Default log language.
        /// </summary>
        public readonly string DEFAULT_CULTURE = "en-US";

        /// <summary>
        /// Splash screen closing timer.
        /// </summary>
        private DispatcherTimer _timer;

        #endregion

        #region Strings

        private const string HideMainMenu_Msg1 = "at Syncfusion.Windows.Tools.Controls.TabPanel.get_VisibleChildren()";
        private const string HideMainMenu_Msg2 = "at System.Windows.Media.VisualCollection.DisconnectChild(Int32 index)";

        #endregion

        #region Bootstrapper

        /// <summary>
        /// Attaches the calling process to the console of the specified process.
        /// </summary>
        /// <returns></returns>
        [DllImport("Kernel32.dll")]
        private static extern bool AttachConsole(int processId);

        /// <summary>
        /// Frees the calling process from its current console.
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();

        /// <summary>
        /// Gets the start-up arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The method returns the start-up arguments object.</returns>
        private StartupArguments Get_StartupArguments(string[] args)
        {
            // ShowMainWindow starts true so that startup without arguments opens the main window.
            StartupArguments Startup_Configuration = new StartupArguments()
            {
                ShowMainWindow = true
            };

            // With null args ShowMainWindow stays true and no commands are set.
            if (args != null)
            {
                CheckCommandLineArgs(args, ref Startup_Configuration);
            }

            return Startup_Configuration;
        }

        /// <summary>
        /// Checks the command line arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="arguments">The startup arguments.</param>
        private void CheckCommandLineArgs(string[] args, ref StartupArguments arguments)
        {
            if (args != null && args.GetLength(0) >= 1)
            {
                // -1 attaches to the parent process's console, so help, version and error text
                // reach the shell that launched the tool. The return value is ignored, so a launch
                // with no parent console just loses the output.
                AttachConsole(-1);

                // A false result (valid arguments) detaches the console and opens the main
                // window. A true result (invalid input, or -v/-h) keeps the console, so that
                // AppOnStartup's error exit prints there.
                if (!Set_CommandLineArgs_Options(args, ref arguments))
                {
                    FreeConsole();
                    arguments.ShowMainWindow = true;
                }
            }
        }

        /// <summary>
        /// Sets the command line arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="arguments">The startup arguments.</param>
        /// <returns></returns>
        private bool Set_CommandLineArgs_Options(string[] args, ref StartupArguments arguments)
        {
            Dictionary<string, string> Available_Commands = new Dictionary<string, string>();
            bool Invalid_Arguments = false;

            // Special scenario is when user is trying to open an existing workspace file (e.g. myworkspace.wspx) by means of passing as existing
            // wspx file as command-line argument when calling the uC/Probe executable.
            //
            // WSPX = Workspace XML file format.
            //
            if (args.Length == 1)
            {
                var filePath = args[0];
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Check for version and help command.
                    if (filePath.Equals("-v") || filePath.Equals("-h"))
                    {
                        if (filePath.Equals("-v"))
                        {
                            Console.WriteLine();
                            // The version comes from the executable assembly's metadata. The
                            // multi-argument -v path below prints only the label.
                            var uc_version = GetType().Assembly.GetName().Version.ToString();
                            Console.WriteLine("uC/Probe Version # : " + uc_version);
                        }
                        else
                        {
                            Print_ValidCommands();
                        }

                        // Version and help count as invalid arguments, so the main window is not
                        // configured and the process shuts down after printing.
                        Invalid_Arguments = true;
                    }
                    else if (File.Exists(filePath))
                    {
                        // The extension match is case-sensitive, so "file.WSPX" is rejected.
                        if (Path.GetExtension(filePath) == ".wspx")
                        {
                            Invalid_Arguments = false;

                            // Connect command is -w <path-to-wspx-file>
                            Available_Commands.Add("w", filePath);
                        }
                        else
                        {
                            Invalid_Arguments = true;
                        }
                    }
                    else
                    {
                        Invalid_Arguments = true;
                    }
                }
                else
                {
                    Invalid_Arguments = true;
                }
            }
            else
            {
                // With zero arguments this loop does not run and the empty command set is
                // accepted. In practice CheckCommandLineArgs only calls here when there is at
                // least one argument.
                for (int Command_Pair = 0; Command_Pair < args.Length; Command_Pair += 2)
                {
                    // Every '-' is removed, not just a leading one, so "--s" and "-s" both become
                    // "s".
                    string Command = args[Command_Pair].Replace("-", "");
                    // Arguments are read as flag/value pairs; a last flag without its value has
                    // none, and the command line is then invalid.
                    string Arg = Command_Pair + 1 < args.Length ? args[Command_Pair + 1] : null;

                    if (Command.Equals("v") || Command.Equals("h"))
                    {
                        if (Command.Equals("v"))
                        {
                            Console.WriteLine();
                            Console.WriteLine("uC/Probe Version # : ");
                        }
                        else
                        {
                            Print_ValidCommands();
                        }

                        Invalid_Arguments = true;

                        break;
                    }
                    else if (!string.IsNullOrEmpty(Command) && IsValid_StartCommand(Command) && Arg != null)
                    {
                        // A repeated flag stops parsing rather than overwriting the earlier value.
                        if (!Available_Commands.ContainsKey(Command))
                        {
                            Available_Commands.Add(Command, Arg);
                        }
                        else
                        {
                            Console.WriteLine();
                            Console.WriteLine("* uC/Probe : The command cannot be duplicated.");
                            Invalid_Arguments = true;
                            break;
                        }

                        continue;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(Command))
                        {
                            Console.WriteLine();
                            Console.WriteLine("* uC/Probe : The command cannot be null or empty.");
                        }
                        else
                        {
                            Console.WriteLine();
                            Console.WriteLine("* uC/Probe : Invalid Command Line.");
                        }

                        Invalid_Arguments = true;
                        break;
                    }
                }
            }

            if (!Invalid_Arguments)
            {
                arguments.ShowMainWindow = true;
                arguments.SetStartupArguments(Available_Commands);
            }
            else
            {
                // ArgumentsConfigured is cleared only on failure. On success its state depends on
                // SetStartupArguments.
                arguments.ArgumentsConfigured = false;
                arguments.ShowMainWindow = false;
            }

            // The return value is true when the arguments are invalid, so callers must treat true
            // as failure and false as success.
            return Invalid_Arguments;
        }

        /// <summary>
        /// Determines if the specifed command is valid.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The method returns true if the command is valid; otherwise, it returns false.</returns>
        private bool IsValid_StartCommand(string command)
        {
            if (Valid_Start_Commands.Contains(command)) return true;

            return false;
        }

        /// <summary>
        /// Prints the valid start-up commands.
        /// </summary>
        private void Print_ValidCommands()
        {
            Console.WriteLine();
            Console.WriteLine("Valid Commands : ");
            Console.WriteLine();
            Console.WriteLine("-s : Symbol File's full path. (enclose in double qoutes if spaces in the path).");
            Console.WriteLine("-d : J-Link device name as listed in SEGGER's list of supported devices (e.g. EFM32PG1B200F256GM48) and as configured by the debugging session.");
            Console.WriteLine("-f : J-Link speed in kHz as configured by the debugging session (e.g. 12000).");
            Console.WriteLine("-i : J-Link interface as configured by the debugging session (e.g. SWD)");
            Console.WriteLine("-w : Workspace File's path. ( .wspx file ).");
            Console.WriteLine("-r : Run the given workspace with current configuration <true|false>");
            Console.WriteLine("-v : uC/Probe Version.");
            Console.WriteLine("-h : Help.");
        }

        /// <summary>
        /// Shows error message and shutdown application.
        /// </summary>
        private void Exit_Application_WithError()
        {
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("Invalid Arguments");
            Console.WriteLine();
            Print_ValidCommands();
            Console.WriteLine();
            // No key is actually read; FreeConsole follows immediately.
            Console.WriteLine("Press any key to continue ...");
            FreeConsole();
            // Shutdown is required because ShutdownMode is OnExplicitShutdown.
            Shutdown();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the application system.
        /// </summary>
        private AppSystem AppSystem { get; set; }

        /// <summary>
        /// Gets or sets the license dispatcher object.
        /// </summary>
        private LicenseDispatcher LicenseDispatcherObject { get; set; }

        /// <summary>
        /// Gets or sets the current splash screen.
        /// </summary>
        private Caltalix.Ucprobe.Util.SplashScreen CurrentSplashScreen { get; set; }

        /// <summary>
        /// Gets or sets the thread of the SplashScreen
        /// </summary>
        private Thread SplashScreenThread { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the CultureInfo for the application thread.
        /// </summary>
        private void InitCultureInfo()
        {
            // Set the culture info of the current thread to the default culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(DEFAULT_CULTURE);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(DEFAULT_CULTURE);
        }

        /// <summary>
        /// Initializes the license.
        /// </summary>
        private void InitializeLicense()
        {
            // Create an instance of the LicenseDispatcher class.
            LicenseDispatcherObject = new LicenseDispatcher();

            // Sets the Objects items that call the license methods.
            LicenseDispatcherObject.SetLicensedObjects(AppSystem.SettingsDispatcher.GeneralSettings.Proxy);
        }

        /// <summary>
        /// Handle application startup 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Command-line arguments to the application.</param>
        private void AppOnStartup(object sender, StartupEventArgs e)
        {
            // Gets the startup arguments.
            var Startup_Arguments = Get_StartupArguments(e.Args);

            // Set before either branch, so closing windows never ends the process. The splash
            // window and error paths must end it with an explicit Shutdown.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Checks if the application can be initialized.
            if (Startup_Arguments.ShowMainWindow)
            {
                // Init the control licensing
                InitControlLicenses();

                // Init the culture info
                InitCultureInfo();

                // Initialize the main screen.
                InitializeComponent();

                // Sets some of the exceptions handling.
                SetExceptionHandling();

                // Sets the application version type.
                SetVersionType();

                // Creates the application system instance.
                AppSystem = new AppSystem(CloseSplashScreen, SetSplashScreenVisible);

                // Loads the internet settings, the credentials for the Proxy server need to be available before the splash screen.
                AppSystem.LoadInternetSettings();

                // Create an instance of the License Dispatcher and sets all the objects that are going to call the license methods.
                InitializeLicense();

                // Show SplashScreen
                ShowSplashScreen();

                // Initialize the application system.
                AppSystem.InitApplication();

                // Load the communication settings.
                AppSystem.LoadCommunicationSettings();

                // Set the main window layout.
                AppSystem.SetMainWindowLayout();

                // Set the startup properties.
                AppSystem.SetStartupProperties(Startup_Arguments);
            }
            else
            {
                // Show error exit message and shutdown.
                Exit_Application_WithError();
            }
        }

        /// <summary>
        /// Sets the splash screen visible.
        /// </summary>
        private void SetSplashScreenVisible()
        {
            // FromThread returns null until SetSplashScreen has created a dispatcher on that
            // thread, and again after it shuts down; in either case the call is skipped.
            var SplashScreen_Dispatcher = Dispatcher.FromThread(SplashScreenThread);
            if (SplashScreen_Dispatcher != null)
            {
                SplashScreen_Dispatcher.Invoke(new Action(() =>
                {
                    // The splash closes SPLASH_SCREEN_CLOSING_TIMEOUT (2) seconds after becoming
                    // visible, not after startup.
                    _timer.Start();
                }));
            }
        }

        /// <summary>
        /// Shows the splash screen
        /// </summary>
        private void ShowSplashScreen()
        {
            // Start new thread for the splash screen
            SplashScreenThread = new Thread(SetSplashScreen);
            // WPF windows require an STA thread.
            SplashScreenThread.SetApartmentState(ApartmentState.STA);
            // As a background thread it cannot keep the process alive if its dispatcher is never
            // shut down.
            SplashScreenThread.IsBackground = true;
            SplashScreenThread.Name = "uCProbe Splash Screen";
            SplashScreenThread.Start();
        }

        /// <summary>
        /// Handles splash screen loading.
        /// </summary>
        private void SetSplashScreen()
        {
            // The timer is created on the splash thread, which binds it to that thread's
            // dispatcher. That is why SetSplashScreenVisible must start it through that
            // dispatcher.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(SPLASH_SCREEN_CLOSING_TIMEOUT);
            _timer.Tick += _timer_Tick;

            // Show the splash screen.
            CurrentSplashScreen = new Caltalix.Ucprobe.Util.SplashScreen();
            CurrentSplashScreen.Cursor = Cursors.AppStarting;
            CurrentSplashScreen.Topmost = true;
            CurrentSplashScreen.Show();

            // This runs the splash thread's own message loop until CloseSplashScreen calls
            // InvokeShutdown. Without it the window would never render or respond.
            Dispatcher.Run();
        }

        /// <summary>
        /// Handles the Tick event of the _timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // After the close, FromThread may return null, so any later CloseSplashScreen call
            // from AppSystem does nothing.
            CloseSplashScreen();
            _timer.Stop();
        }

        /// <summary>
        /// Closes the splash screen.
        /// </summary>
        private void CloseSplashScreen()
        {
            var SplashScreen_Dispatcher = Dispatcher.FromThread(SplashScreenThread);

            // Invoke CloseSplashScreen from the Dispatcher of the thread of the splash screen
            if (SplashScreen_Dispatcher != null)
            {
                SplashScreen_Dispatcher.Invoke(new Action(() =>
                   {
                       CurrentSplashScreen.Cursor = Cursors.Arrow;
                       CurrentSplashScreen.IsRunning = false;
                       // Shutdown is only requested here; it runs once this invoked action
                       // returns, so the Close that follows still executes on a live dispatcher.
                       CurrentSplashScreen.Dispatcher.InvokeShutdown();
                       CurrentSplashScreen.Close();
                   }));
            }
        }

        /// <summary>
        /// Set the application version information.
        /// </summary>
        private static void SetVersionType()
        {
            LicenseDefinitions.IsBetaVersion = BETA_VERSION;
            LicenseDefinitions.CustomProbeVersion = CUSTOM_PROBE_VERSION;
            // The normal activation process shows the menu's activation button; under a debugger
            // it is turned off.
            LicenseDefinitions.UseNormalActivationProcess = true;

            if (Debugger.IsAttached)
            {
                LicenseDefinitions.UseNormalActivationProcess = false;
            }
        }

        /// <summary>
        /// Initializes the user interface controls licensing
        /// </summary>
        private void InitControlLicenses()
        {
            SciChartSurface.SetRuntimeLicenseKey(@"<LicenseContract>
                <Customer>YOUR_CUSTOMER_NAME</Customer>
                <OrderId>YOUR_ORDER_ID</OrderId>
                <LicenseCount>1</LicenseCount>
                <IsTrialLicense>false</IsTrialLicense>
                <SupportExpires>10/12/2017 00:00:00</SupportExpires>
                <ProductCode>SC-WPF-2D-ENTERPRISE-SRC</ProductCode>
                <KeyCode>YOUR_SCICHART_KEY_CODE</KeyCode>
                </LicenseContract>
                ");
        }

        /// <summary>
        /// Sets the exceptions handling.
        /// </summary>
        private void SetExceptionHandling()
        {
            // Raised when an exception occurs in the UI thread.
            DispatcherUnhandledException += ApplicationDispatcherUnhandledException;

            // Raised when an exception occurs in the non-UI thread.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Handles the UnhandledException event of the CurrentDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject is typed object and may be something other than Exception; in
                // that case no dialog is shown.
                Exception ex = e.ExceptionObject as Exception;
                if (ex != null)
                {
                    // Filter for the known expections
                    if (!CheckIFRaiseException(ex))
                    {
                        return;
                    }

                    UnhandledException dialog = new UnhandledException();
                    dialog.ViewModel = new ErrorReporting.ViewModel.UnhandledExceptionViewModel(ex, AppSystem);

                    // Set the Owner of the assistant to be the main window
                    if (Definitions.MainWindow.IsVisible)
                    {
                        dialog.Owner = Definitions.MainWindow;
                    }

                    bool? dialogResult = dialog.ShowDialog();
                    // Any result other than true, including a closed window (null), shuts the
                    // application down.
                    if (dialogResult != true)
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing here has the same effect as having no try block at all: a failure in
                // the dialog propagates out of the handler.
                throw;
            }
        }

        /// <summary>
        /// Applications the dispatcher unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Threading.DispatcherUnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private void ApplicationDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Allows uC/Probe to remain open when an unhandled exception occurs in the UI thread.
                e.Handled = true;

                // Handled is set before the filter, so even a suppressed exception keeps the UI
                // thread alive.
                var ex = e.Exception;
                if (CheckIFRaiseException(ex))
                {
                    UnhandledException dialog = new UnhandledException();

                    dialog.ViewModel = new ErrorReporting.ViewModel.UnhandledExceptionViewModel(e.Exception, AppSystem);

                    // Set the Owner of the assistant to be the main window
                    if (Definitions.MainWindow.IsVisible)
                    {
                        dialog.Owner = Definitions.MainWindow;
                    }

                    bool? dialogResult = dialog.ShowDialog();
                    if (dialogResult != true)
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }
            catch
            {
                // Ignore this strange exception.
            }
        }

        /// <summary>
        /// Check if raise exception.
        /// </summary>
        /// <param name="currentEx">current exception</param>
        /// <returns></returns>
        private bool CheckIFRaiseException(Exception currentEx)
        {
            string exCurrentString = currentEx.StackTrace;
            // Only an exception whose stack trace contains both frames is suppressed. StackTrace
            // can be null for an exception that was never thrown, and then Contains would throw.
            if ((exCurrentString.Contains(HideMainMenu_Msg1)) && (exCurrentString.Contains(HideMainMenu_Msg2)))
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
