/*
 * Hosts a settings window that loads the application's communication and general settings, lets
 * the user edit them, and writes them back. Init runs before InitializeComponent: it subscribes to
 * SettingsResponseCommand, sends a settings request, and then reads CommunicationSettings and
 * GeneralSettings. So the response handler must already have set both objects, or InitProperties
 * dereferences null. Each configured interface is wrapped in one VisualInterface, which goes into
 * CurrentInterfaces and into at most one group list for the XAML. A selection in any list becomes
 * SelectedInterface through SelectedConfiguredInterfaces. OK copies the window's values back into
 * the same settings objects and sends a save request; Cancel only closes.
 */
namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools
{
    #region Namespaces

    //.NET Namespaces
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    //Common Namespaces
    using Caltalix.Ucprobe.Common;
    using Caltalix.Ucprobe.Common.Settings;
    using Caltalix.Ucprobe.Common.Settings.Application;
    using Caltalix.Ucprobe.Common.Settings.Interfaces;
    //Converter Namespaces
    //Infrastructure Common Namespaces
    using Caltalix.Ucprobe.Infrastructure.License;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Settings;
    using Caltalix.Ucprobe.Infrastructure.Resources;
    using Caltalix.Ucprobe.Infrastructure.Settings;
    using Caltalix.Ucprobe.Infrastructure.Settings.Common;

    #endregion //Namespaces

    /// <summary>
    /// Interaction logic for SettingsManager.xaml
    /// </summary>
    public sealed partial class SettingsManager : Window, INotifyPropertyChanged
    {
        #region Variables
        //Private Const Variables
        private const string EventAggregatorRequesterId = "SettingsManager";
        //Private Fields
        private EndiannessMode endianMode;
        private StatisticsMode statisticsMode;
        /// <summary>
        /// Holds the same list reference as CommunicationSettings.Interfaces, so the clear and
        /// refill in UpdateTheCommunicationValues also change what this field sees.
        /// </summary>
        private IList<ISettings> interfacesInSettingsFile;
        /// <summary>
        /// Gets every recognized interface. The three group collections hold subsets of the same
        /// VisualInterface instances, so an edit made through one list shows in the others.
        /// </summary>
        private ObservableCollection<VisualInterface> currentInterfaces;
        private ObservableCollection<VisualInterface> cloudOnlyInterfaces;
        private ObservableCollection<VisualInterface> targetResidentCodeInterfaces;
        private ObservableCollection<VisualInterface> otherInterfaces;
        /// <summary>
        /// Used only for the change test in the setter; the getter ignores it and searches
        /// CurrentInterfaces by SelectedInterface.
        /// </summary>
        private VisualInterface selectedConfiguredInterfaces;
        private bool isLoggingEnabled;
        private bool isCheckForUpdatesEnabled;
        private bool _enableHardwareAcceleration;
        private LogTypes loggingType;
        private ISettings selectedInterface;
        private Visibility refreshButton_Visibility;
        private int _sampleSpeed;

        
        #endregion //Variables
        
        #region .Ctor
        /// <summary>
        /// SettingsManager Constructor
        /// </summary>
        public SettingsManager()
        {
            // The window is its own binding source, and Init fills the properties and collections
            // before InitializeComponent, so the XAML bindings find finished values on their first
            // read.
            DataContext = this;
            Init();
            // Creates the named controls; txtPassword, the panels and the lists cannot be used
            // before this line.
            InitializeComponent();
            
            // PasswordBox.Password is not a dependency property and cannot be bound, so it is
            // copied in here and read back in UpdateGeneralSettingsValues; GeneralSettings.Proxy
            // must be non-null.
            txtPassword.Password = GeneralSettings.Proxy.Password;

            // The interface group panel is shown only for the standard probe version and collapsed
            // for any special version.
            this.pnlsIfs.Visibility = (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None) ? Visibility.Visible : Visibility.Collapsed;
            // For the ValmeRix version the updates panel is Hidden, not Collapsed, so it still
            // takes its layout space.
            this.pnl_Updates.Visibility = (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.ValmeRix) ? Visibility.Hidden : Visibility.Visible;
           
        }
        #endregion //.Ctor

        #region Public Properties
        /// <summary>
        /// Selected interface.
        /// </summary>
        public ISettings SelectedInterface
        {
            get
            {
                return selectedInterface;
            }
            set
            {
                selectedInterface = value;
                OnPropertyChanged("SelectedInterface");
                // Every assignment, including the one in InitProperties, recomputes whether the
                // refresh button applies to the new interface.
                Check_RefreshButtonStatus();
            }
        }

        public bool IsCheckForUpdatesEnabled
        {
            get
            {
                return isCheckForUpdatesEnabled;
            }
            set
            {
                isCheckForUpdatesEnabled = value;
                OnPropertyChanged("IsCheckForUpdatesEnabled");
            }
        }

        public bool EnableHardwareAcceleration
        {
            get
            {
                return _enableHardwareAcceleration;
            }
            set
            {
                _enableHardwareAcceleration = value;
                OnPropertyChanged("EnableHardwareAcceleration");
            }
        }

        /// <summary>
        /// Is Logging Enabled.
        /// </summary>
        public bool IsLoggingEnabled
        {
            get { return isLoggingEnabled; }
            set
            {
                isLoggingEnabled = value;
                OnPropertyChanged("IsLoggingEnabled");
            }
        }
        /// <summary>
        /// Type of the logging.
        /// </summary>
        public LogTypes LoggingType
        {
            get { return loggingType; }
            set
            {
                // A setter call toggles the flags in value instead of replacing the field. For
                // example, with loggingType = A|B, setting B gives (A|B)&B == B, so XOR clears it
                // to A. Setting C next fails the test, so OR adds it to give A|C. If value is 0
                // the test holds and XOR changes nothing.
                if ((loggingType & value) == value)
                {
                    loggingType ^= value;
                }
                else
                {
                    loggingType |= value;
                }
                OnPropertyChanged("LoggingType");
            }
        }
        public EndiannessMode EndianMode
        {
            get { return endianMode; }
            set
            {
                endianMode = value;
                OnPropertyChanged("EndianMode");
            }
        }
        public StatisticsMode StatisticsMode
        {
            get { return statisticsMode; }
            set
            {
                statisticsMode = value;
                OnPropertyChanged("StatisticsMode");
            }
        }
        public int SampleSpeed
        {
            get { return _sampleSpeed; }
            set
            {
                _sampleSpeed = value;
                OnPropertyChanged("SampleSpeed");
            }
        }
        public IList<ISettings> InterfacesInSettingsFile
        {
            get { return interfacesInSettingsFile; }
            set
            {
                interfacesInSettingsFile = value;
                OnPropertyChanged("InterfacesInSettingsFile");
            }
        }
        /// <summary>
        /// Cloud only interfaces collection.
        /// </summary>
        public ObservableCollection<VisualInterface> CloudOnlyInterfaces
        {
            get { return cloudOnlyInterfaces; }
            set
            {
                cloudOnlyInterfaces = value;
                OnPropertyChanged("CloudOnlyInterfaces");
            }
        }
        /// <summary>
        /// Interfaces collection in Target Resident Code.
        /// </summary>
        public ObservableCollection<VisualInterface> TargetResidentCodeInterfaces
        {
            get { return targetResidentCodeInterfaces; }
            set
            {
                targetResidentCodeInterfaces = value;
                OnPropertyChanged("TargetResidentCodeInterfaces");
            }
        }
        /// <summary>
        /// Debug collection.
        /// </summary>
        public ObservableCollection<VisualInterface> OtherInterfaces
        {
            get { return otherInterfaces; }
            set
            {
                otherInterfaces = value;
                OnPropertyChanged("OtherInterfaces");
            }
        }
        /// <summary>
        /// Property used to load interfaces.
        /// </summary>
        public ObservableCollection<VisualInterface> CurrentInterfaces
        {
            get { return currentInterfaces; }
            set
            {
                currentInterfaces = value;
                OnPropertyChanged("CurrentInterfaces");
            }
        }
        /// <summary>
        /// Getter/setter that masks interfaces in both settings panels.
        /// </summary>
        public VisualInterface SelectedConfiguredInterfaces
        {
            get
            {
                // Derived on every read from SelectedInterface by reference, so it returns null
                // when no VisualInterface wraps the selected settings.
                return GetSelectedConfiguredInterface();
            }
            set
            {
                // Null is ignored, so a null from a list never clears SelectedInterface.
                if (value != null)
                {
                    if (selectedConfiguredInterfaces != value)
                    {
                        selectedConfiguredInterfaces = value;
                        // Only the wrapped settings are kept as the real selection; that is what
                        // is saved and refreshed.
                        this.SelectedInterface = value.Settings;
                    }
                    // Raised for any non-null value, even when it is unchanged.
                    OnPropertyChanged("SelectedConfiguredInterfaces");
                }
            }
        }
        public Visibility RefreshButton_Visibility
        {
            get
            {
                return refreshButton_Visibility;
            }
            set
            {
                refreshButton_Visibility = value;
                OnPropertyChanged("RefreshButton_Visibility");
                // The image never changes; it is announced with the visibility so bindings on it
                // re-read together.
                OnPropertyChanged("RefreshInterfaceImage");
            }
        }

        public System.Windows.Media.Imaging.BitmapSource RefreshInterfaceImage
        {
            get
            {
                // Looked up through ResourceLocator on every get; nothing is cached here.
                return ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.loopback_icon);
            }
        }
        #endregion  //Public Properties

        #region Private Properties
        /// <summary>
        /// ThrowOnInvalidPropertyName
        /// </summary>
        private bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }
        /// <summary>
        /// Communication Settings
        /// </summary>
        private CommunicationSettings CommunicationSettings
        {
            // Set only by OnSettingsResponseCommand. SaveOptions edits this same object in place
            // and sends it back.
            get;
            set;
        }
        /// <summary>
        /// General Settings
        /// </summary>
        public GeneralSettings GeneralSettings
        {
            get;
            set;
        }
        #endregion //Private Properties

        #region Private Methods
        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first keeps a concurrent unsubscribe between the
            // null check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        /// <summary>
        /// Warns the developer if this object does not have a public property with the specified name. 
        /// This method does not exist in a Release build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        /// <summary>
        /// Refresh Connected Interfaces.
        /// </summary>
        private void Refresh_ConnectedInterfaces()
        {
            // Delegates to the selected ISettings implementation; it does nothing when no
            // interface is selected.
            if (this.SelectedInterface != null)
                this.SelectedInterface.Refresh();
        }
        #endregion //Private Methods

        #region Initialization
        /// <summary>
        /// Initialize the Settings Manager Window
        /// </summary>
        private void Init()
        {
            // The order matters. The subscription must exist before the request so the response is
            // caught. InitProperties needs the settings that response provides.
            // SetConfiguredInterfaces fills the collections that InitProperties creates.
            SubscribeToCommands();
            RequestToApplicationSettings();
            InitProperties();
            SetConfiguredInterfaces();
        }
        /// <summary>
        /// Subscribe To Commands
        /// </summary>
        private void SubscribeToCommands()
        {
            // Removing the handler first keeps it registered once, even if this runs again on the
            // same instance.
            EventAggregator.Unsubscribe<SettingsResponseCommand>(OnSettingsResponseCommand);
            EventAggregator.Subscribe<SettingsResponseCommand>(OnSettingsResponseCommand);
        }
        /// <summary>
        /// On Settings Response Command
        /// </summary>
        /// <param name="command">Command</param>
        private void OnSettingsResponseCommand(SettingsResponseCommand command)
        {
            // Only references are kept. The window properties are copied from them once in
            // InitProperties, so a later response changes what SaveOptions writes into but not
            // what the window shows.
            this.CommunicationSettings = command.CommunicationSettings;
            this.GeneralSettings = command.GeneralSettings;
        }
        /// <summary>
        /// Request Application Settings
        /// </summary>
        private void RequestToApplicationSettings()
        {
            // The requester id marks this window as the sender of the request.
            SettingsRequestCommand command = new SettingsRequestCommand(EventAggregatorRequesterId)
            {
                Action = SettingsRequestCommand.CommandAction.RequestToSettings
            };
            EventAggregator.SendMessage(command);
        }
        /// <summary>
        /// Initialize properties
        /// </summary>
        private void InitProperties()
        {
            this.EndianMode = this.CommunicationSettings.EndianMode;
            this.StatisticsMode = this.CommunicationSettings.StatisticsMode;
            this.SampleSpeed = this.CommunicationSettings.SampleSpeed;
            // Written to the field, not the property, so no change notification is raised; no
            // bindings exist yet at this point anyway.
            interfacesInSettingsFile = this.CommunicationSettings.Interfaces;
            // New empty collections are made on each Init; SetConfiguredInterfaces fills them
            // next.
            this.CurrentInterfaces = new ObservableCollection<VisualInterface>();
            this.CloudOnlyInterfaces = new ObservableCollection<VisualInterface>();
            this.TargetResidentCodeInterfaces = new ObservableCollection<VisualInterface>();
            this.OtherInterfaces = new ObservableCollection<VisualInterface>();
            // Set before the collections are filled, so the refresh button state is computed now.
            // SelectedConfiguredInterfaces only finds its wrapper once SetConfiguredInterfaces has
            // run.
            this.SelectedInterface = this.CommunicationSettings.SelectedInterface;
            this.IsLoggingEnabled = this.GeneralSettings.IsLoggingEnabled;
            // This goes through the toggling setter. Because loggingType still starts at zero, OR
            // gives the stored value unchanged, which acts as a plain assignment.
            this.LoggingType = this.GeneralSettings.LoggingType;
            this.IsCheckForUpdatesEnabled = this.GeneralSettings.IsCheckForUpdatesEnabled;
            this.EnableHardwareAcceleration = this.GeneralSettings.EnableHardwareAcceleration;
        }
        /// <summary>
        /// Set Configured Interfaces
        /// </summary>
        private void SetConfiguredInterfaces()
        {
            // Settings types not matched by the switch are skipped entirely. They never reach
            // CurrentInterfaces, so UpdateTheCommunicationValues drops them when saving.
            foreach (ISettings interfaces in InterfacesInSettingsFile)
            {
                VisualInterface visL;
                // Grouping by type: JTAG-UART, RS232, TCP/IP and USB go to the target-resident
                // list. J-Link, uVision and CMSIS-DAP always go to the other list, while Cypress
                // and Analog Devices go there only on the standard version. Cloud-only goes to its
                // own list on the standard version. Endianness selection is off only for RS232 and
                // USB.
                switch (interfaces.GetSettingsType())
                {
                    case SettingsType.JTAGUARTSettings:
                        visL = new VisualInterface(InterfaceType.JtagUART, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        TargetResidentCodeInterfaces.Add(visL);
                        break;
                    case SettingsType.RS232Settings:
                        visL = new VisualInterface(InterfaceType.RS232, interfaces);
                        visL.AllowEndiannessSelection = false;
                        CurrentInterfaces.Add(visL);
                        TargetResidentCodeInterfaces.Add(visL);
                        break;
                    case SettingsType.SeggerJLinkSettings:
                        visL = new VisualInterface(InterfaceType.SeggerJLink, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        OtherInterfaces.Add(visL);
                        break;
                    case SettingsType.TCPIPSettings:
                        visL = new VisualInterface(InterfaceType.TCPIP, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        TargetResidentCodeInterfaces.Add(visL);
                        break;
                    case SettingsType.USBSettings:
                        visL = new VisualInterface(InterfaceType.USB, interfaces);
                        visL.AllowEndiannessSelection = false;
                        CurrentInterfaces.Add(visL);
                        TargetResidentCodeInterfaces.Add(visL);
                        break;
                    case SettingsType.CypressSettings:
                        visL = new VisualInterface(InterfaceType.Cypress, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        // On a special probe version a Cypress interface stays in
                        // CurrentInterfaces, so it is still saved, but it appears in no group
                        // list.
                        if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None)
                        {
                            OtherInterfaces.Add(visL);
                        }
                        break;
                    case SettingsType.uVisionSettings:
                        visL = new VisualInterface(InterfaceType.uVision, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        OtherInterfaces.Add(visL);
                        break;
                    case SettingsType.AnalogDevices_Settings:
                        visL = new VisualInterface(InterfaceType.Analog_Devices, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None)
                        {
                            OtherInterfaces.Add(visL);
                        }
                        break;
                    case SettingsType.CMSISDAPSettings:
                        visL = new VisualInterface(InterfaceType.CMSIS_DAP, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        OtherInterfaces.Add(visL);
                        break;
                    case SettingsType.CloudOnlySettings:
                        visL = new VisualInterface(InterfaceType.CloudOnly, interfaces);
                        visL.AllowEndiannessSelection = true;
                        CurrentInterfaces.Add(visL);
                        // As with Cypress and Analog Devices, a special version keeps the
                        // cloud-only entry for saving but hides it from the lists.
                        if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None)
                        {
                            CloudOnlyInterfaces.Add(visL);
                        }
                        break;
                }
            }
        }
        private VisualInterface GetSelectedConfiguredInterface()
        {
            // Matches by reference, because == on the ISettings interface type compares
            // references. It returns the first wrapper found, or null.
            return CurrentInterfaces.FirstOrDefault(select => select.Settings == SelectedInterface);
        }
        #endregion //Initialization

        #region Options
        /// <summary>
        /// Save Options.
        /// </summary>
        private void SaveOptions()
        {
            SettingsRequestCommand command = new SettingsRequestCommand(EventAggregatorRequesterId);
            // The settings objects must be updated from the window before they are attached,
            // because the command carries these same instances.
            this.UpdateTheCommunicationValues();
            this.UpdateGeneralSettingsValues();
            command.Action = SettingsRequestCommand.CommandAction.SaveSettings;
            command.CommunicationSettings = this.CommunicationSettings;
            command.GeneralSettings = this.GeneralSettings;
            EventAggregator.SendMessage(command);
        }
        private void UpdateGeneralSettingsValues()
        {
            this.GeneralSettings.IsLoggingEnabled = this.IsLoggingEnabled;
            this.GeneralSettings.LoggingType = this.LoggingType;
            this.GeneralSettings.IsCheckForUpdatesEnabled = this.IsCheckForUpdatesEnabled;
            this.GeneralSettings.EnableHardwareAcceleration = this.EnableHardwareAcceleration;

            // The proxy password comes straight from the box, because it has no binding.
            this.GeneralSettings.Proxy.Password = txtPassword.Password;
        }
        /// <summary>
        /// Update The Communication Values Using The Values From The Settings Manager Interface.
        /// </summary>
        private void UpdateTheCommunicationValues()
        {
            this.CommunicationSettings.EndianMode = this.EndianMode;
            this.CommunicationSettings.StatisticsMode = this.StatisticsMode;
            this.CommunicationSettings.SampleSpeed = this.SampleSpeed;
            this.CommunicationSettings.SelectedInterface = this.SelectedInterface;
            // The list is rebuilt in CurrentInterfaces order, which is the file order minus any
            // unrecognized types. Because InterfacesInSettingsFile shares this list, it changes as
            // well.
            this.CommunicationSettings.Interfaces.Clear();
            foreach (VisualInterface vInterface in CurrentInterfaces)
            {
                this.CommunicationSettings.Interfaces.Add(vInterface.Settings);
            }
        }
        #endregion //Options

        #region Events
        #region INotifyProperty
        /// <summary>
        /// INotifyProperty
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //INotifyProperty

        #region Buttons

        /// <summary>
        /// Saving happens before closing, so the request goes out while the window still holds the
        /// edited values.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            SaveOptions();
            Close();
        }

        /// <summary>
        /// Closes without sending anything, so the window's copies of the settings values are
        /// discarded.
        /// </summary>
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion //Buttons
        #region Refresh Button

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            Refresh_ConnectedInterfaces();
        }
        /// <summary>
        /// The refresh button shows only for RS232, USB, CMSIS-DAP, Cypress and Analog Devices
        /// selections; with no selection it is collapsed.
        /// </summary>
        private void Check_RefreshButtonStatus()
        {
            if (this.SelectedInterface == null)
            {
                RefreshButton_Visibility = Visibility.Collapsed;
                return;
            }
            switch (this.SelectedInterface.GetSettingsType())
            {
                case SettingsType.RS232Settings:
                case SettingsType.USBSettings:
                case SettingsType.CMSISDAPSettings:
                case SettingsType.CypressSettings:
                case SettingsType.AnalogDevices_Settings:
                    RefreshButton_Visibility = Visibility.Visible;
                    break;
                default:
                    RefreshButton_Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion //Refresh Button
        #region Selected Interfaces
        private void lstCloudOnlyInterfaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still assigning the named
            // lists, hence the null checks. Clearing the other lists leaves a selection in one
            // group only.
            if (lstDebugInterfaces != null && lstTargetResidentCodeInterfaces != null)
            {
                lstDebugInterfaces.SelectedIndex = -1;
                lstTargetResidentCodeInterfaces.SelectedIndex = -1;
            }
            if (btnOK != null)
                btnOK.IsEnabled = true;
        }

        private void lstTargetResidentCodeInterfaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstDebugInterfaces != null && lstCloudOnlyInterfaces != null)
            {
                lstDebugInterfaces.SelectedIndex = -1;
                lstCloudOnlyInterfaces.SelectedIndex = -1;
            }
            if (btnOK != null)
                btnOK.IsEnabled = true;
        }

        private void lstDebugInterfaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstTargetResidentCodeInterfaces != null && lstCloudOnlyInterfaces != null)
            {
                lstTargetResidentCodeInterfaces.SelectedIndex = -1;
                lstCloudOnlyInterfaces.SelectedIndex = -1;
            }
            if (btnOK != null)
                btnOK.IsEnabled = true;
        }
        #endregion //Selected Interfaces

        /// <summary>
        /// The sender is cast to TextBox, so this handler may be attached only to TextBox controls;
        /// any other sender throws InvalidCastException.
        /// </summary>
        private void TxtChanged(object sender, TextChangedEventArgs e)
        {
            // As on the interface pages (ManageError), a proxy box whose value its binding refused
            // disables OK until it is mended; the boxes change while the window is being built.
            if (btnOK != null)
                btnOK.IsEnabled = !Validation.GetHasError((TextBox)sender);
        }

        #endregion //Events
    }
}
