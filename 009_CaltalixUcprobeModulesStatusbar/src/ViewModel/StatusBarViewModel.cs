/*
 * Holds the status bar's display state as bindable properties and builds the license line shown
 * beside the other messages. The owning StatusBarModel creates it, sets the back reference, then
 * calls InitCommands, AddViewsToTheModule and Init in that order. MainView stays null until
 * AddViewsToTheModule has run. Text and image properties are written from outside through the
 * model's SetMessage and raise PropertyChanged only on a change. The license text and its two
 * brushes are computed in Init from the first active license.
 */
namespace Caltalix.Ucprobe.Modules.Statusbar.ViewModel
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Common.Settings;
    using Infrastructure.License;
    using Infrastructure.License.Models;
    using Infrastructure.Resources;
    using Infrastructure.ViewModel;
    using Licensing.Shared.Data;
    using static Licensing.Shared.Definitions;
    using Caltalix.Ucprobe.Modules.Statusbar.Model;
    using Caltalix.Ucprobe.Modules.Statusbar.View;

    /// <summary>
    /// Defines the properties and commands of the StatusBarView
    /// </summary>
    public class StatusBarViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Each of these fields starts null, and the setters treat null as not yet set, so the
        /// first assignment is stored without raising PropertyChanged.
        /// </summary>
        private string generalMessage;
        private string settingsMessage;
        private string speedRateMessage;
        private string connectionStatusMessage;
        private string optionalMessage;
        private string targetStatusMessage;
        private string targetDetailsMessage;

        // image's cache
        private BitmapSource imageStatus;
        #endregion

        #region Properties       

        /// <summary>
        /// Bitmap for target status.
        /// </summary>
        public BitmapSource TargetStatusImage
        {
            get { return imageStatus; }
            set
            {
                // The static object.Equals treats two nulls as equal, so clearing an image that is
                // already null raises nothing.
                if (Equals(imageStatus, value))
                    return;
                imageStatus = value;
                this.OnPropertyChanged("TargetStatusImage");
            }
        }

      /// <summary>
      /// Text message for target status.
      /// </summary>
      public string TargetStatusMessage
      {
        get
        {
          return this.targetStatusMessage;
        }

        set
        {
          // string.Equals compares ordinally, so a message that differs only in letter case still
          // counts as a change and raises the notification.
          if (this.targetStatusMessage != null)
          {
            if (!this.targetStatusMessage.Equals(value))
            {
              this.targetStatusMessage = value;
              this.OnPropertyChanged("TargetStatusMessage");
            }
          }
          else
            this.targetStatusMessage = value;
        }
      }

      /// <summary>
      /// Text message for target details.
      /// </summary>
      public string TargetDetailsMessage
      {
        get
        {
          return this.targetDetailsMessage;
        }

        set
        {
          if (this.targetDetailsMessage != null)
          {
            if (!this.targetDetailsMessage.Equals(value))
            {
              this.targetDetailsMessage = value;
              this.OnPropertyChanged("TargetDetailsMessage");
            }
          }
          else
            this.targetDetailsMessage = value;
        }
      }

        /// <summary>
        /// Text message for general messages in status bar
        /// </summary>
        public string GeneralMessage
        {
            get
            {
                return this.generalMessage;
            }

            set
            {
                // Example: after Init the field holds "", so setting "Connected" raises
                // GeneralMessage and setting "Connected" again does nothing. Setting null raises
                // and stores null, after which the next assignment is stored silently.
                if (this.generalMessage != null)
                {
                    if (!this.generalMessage.Equals(value))
                    {
                        this.generalMessage = value;
                        this.OnPropertyChanged("GeneralMessage");
                    }
                }
                else
                    this.generalMessage = value;
            }
        }

        /// <summary>
        /// Text message for settings messages in status bar
        /// </summary>
        public string SettingsMessage
        {
            get
            {
                return this.settingsMessage;
            }

            set
            {
                if (this.settingsMessage != null)
                {
                    if (!this.settingsMessage.Equals(value))
                    {
                        this.settingsMessage = value;
                        this.OnPropertyChanged("SettingsMessage");
                    }
                }
                else
                    this.settingsMessage = value;
            }
        }

        /// <summary>
        /// Text message for speed rate messages in status bar
        /// </summary>
        public string SpeedRateMessage
        {
            get
            {
                return this.speedRateMessage;
            }

            set
            {
                if (this.speedRateMessage != null)
                {
                    if (!this.speedRateMessage.Equals(value))
                    {
                        this.speedRateMessage = value;
                        this.OnPropertyChanged("SpeedRateMessage");
                    }
                }
                else
                    this.speedRateMessage = value;
            }
        }

        /// <summary>
        /// Text message for connection status messages in status bar
        /// </summary>
        public string ConnectionStatusMessage
        {
            get
            {
                return this.connectionStatusMessage;
            }

            set
            {
                if (this.connectionStatusMessage != null)
                {
                    if (!this.connectionStatusMessage.Equals(value))
                    {
                        this.connectionStatusMessage = value;
                        this.OnPropertyChanged("ConnectionStatusMessage");
                    }
                }
                else
                    this.connectionStatusMessage = value;
            }
        }

        /// <summary>
        /// Text message for optional status bar messages.
        /// </summary>
        public string OptionalMessage
        {
            get
            {
                return this.optionalMessage;
            }

            set
            {
                if (this.optionalMessage != null)
                {
                    if (!this.optionalMessage.Equals(value))
                    {
                        this.optionalMessage = value;
                        this.OnPropertyChanged("OptionalMessage");
                    }
                }
                else
                    this.optionalMessage = value;
            }
        }

    #endregion

    #region Internal Properties
    /// <summary>
    /// License status message
    /// </summary>
    private string _licenseStatus_Message;

    public string LicenseStatus_Message
    {
      get
      {
        return _licenseStatus_Message;
      }

      set
      {
        // Unlike the other message properties, this one raises PropertyChanged on every
        // assignment, even when the text is unchanged.
        _licenseStatus_Message = value;
        OnPropertyChanged("LicenseStatus_Message");
      }
    }

    /// <summary>
    /// The two brush properties are auto-properties and raise no notification themselves;
    /// Init_LicenseStatusMessage raises them explicitly after assigning both.
    /// </summary>
    public SolidColorBrush LicenseStatus_Message_Foreground { get; set; }

    public SolidColorBrush LicenseStatus_Message_Background { get; set; }

    /// <summary>
    /// Gets the main view of the module
        /// should return here the FrameworkElement that describe
        /// the main layout of the view.
        /// </summary>
        internal FrameworkElement MainView
        {
            // Returns null before InitViews has run; once it has, it is the Statusbar user
            // control, which is a FrameworkElement.
            get { return (this.StatusBarView as FrameworkElement); }
        }

        /// <summary>
        /// Gets/Sets the reference of the status bar module
        /// </summary>
        internal StatusBarModel StatusBarModel { get; set; }

        /// <summary>
        /// sets the reference to the main view for this module
        /// </summary>
        private Infrastructure.View.IView StatusBarView { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes module.
        /// </summary>
        internal void Init()
        {
            // The fields are still null when Init first runs, so these empty strings are stored
            // without notifications. Later SetMessage calls then raise PropertyChanged normally.
            GeneralMessage = string.Empty;
            SettingsMessage = string.Empty;
            SpeedRateMessage = string.Empty;
            ConnectionStatusMessage = string.Empty;
            OptionalMessage = string.Empty;
            // imageStatus is already null at first Init, so this assignment raises nothing.
            TargetStatusImage = null;
            TargetStatusMessage = string.Empty;
            TargetDetailsMessage = string.Empty;
            
            // The license line is computed here only, so it reflects the license state at the time
            // Init runs.
            Init_LicenseStatusMessage();
        }

        /// <summary>
        /// Initialize the commands
        /// </summary>
        internal void InitCommands()
        {
            // The status bar defines no commands; the list stays empty but non-null for the base
            // class's command handling.
            base.Commands = new System.Collections.Generic.List<Microsoft.Practices.Prism.Commands.DelegateCommand<object>>();
        }

        /// <summary>
        /// Adds all the view(s) for the current module
        /// </summary>
        internal void AddViewsToTheModule()
        {
            this.InitViews();
        }

        /// <summary>
        /// Init views.
        /// </summary>
        private void InitViews()
        {
            // Setting ViewModelReference assigns this instance as the control's DataContext, which
            // lets the XAML bindings resolve to the properties above.
            this.StatusBarView = new Statusbar { ViewModelReference = this };
        }

        /// <summary>
        /// Initializes status bar's license message.
        /// </summary>
        private void Init_LicenseStatusMessage()
        {
            // The defaults produce an empty, transparent license line, which is what is published
            // unless a branch below sets otherwise.
            string message = string.Empty;
            LicenseStatus_Message_Foreground = Brushes.Transparent;
            LicenseStatus_Message_Background = Brushes.Transparent;

            try
            {
                // A license line is built only for the standard edition; any special probe version
                // leaves the line empty.
                if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None)
                {
                    License[] licenses = AppLicenses.GetLicenses();
                    if (licenses != null && licenses.Any())
                    {
                        // Only the first active license is considered, even if several are active.
                        License license = licenses.FirstOrDefault(l => l.IsActive);
                        if (license != null)
                        {
                            DisplayLicense displayLicense = new DisplayLicense(license);

                            if (displayLicense != null)
                            {
                                // Only auto-recurring licenses that carry an expiration date get a
                                // message; any other license leaves the line empty.
                                if (license.IsActive && license.IsAutoRecuring)
                                {
                                    if (license.ExpirationDate != null)
                                    {
                                        if (license.IsExpired)
                                        {
                                            // The stored expiration is converted to local time and
                                            // shown as a short date in the current culture. The
                                            // background stays transparent in this case.
                                            message = string.Format("The license has expired on {0}", license.ExpirationDate.Value.ToLocalTime().ToShortDateString());
                                            LicenseStatus_Message_Foreground = Brushes.OrangeRed;
                                        }
                                        else if (displayLicense.DaysRemeining != null && !string.IsNullOrEmpty(displayLicense.DaysRemeining))
                                        {
                                            int daysRemaining;
                                            // If DaysRemeining does not parse as an integer, no
                                            // message is shown and both brushes stay transparent.
                                            bool isIntParsable = int.TryParse(displayLicense.DaysRemeining, out daysRemaining);
                                            if (isIntParsable)
                                            {
                                                // Example: 45 gives "( 45 days )", while 1 gives "(
                                                // 1 day )". Zero and negative counts also take
                                                // "day".
                                                var daysMessage = daysRemaining > 1 ? "days" : "day";
                                                message = string.Format("License expires on {0} ( {1} {2} )", license.ExpirationDate.Value.ToLocalTime().ToShortDateString(), daysRemaining, daysMessage);
                                                LicenseStatus_Message_Background = Brushes.DarkGray;
                                                // Colour bands: 61 to 365 days is LimeGreen, 31 to
                                                // 60 is Gold, and 1 to 30 is OrangeRed. Above 365 or
                                                // at 0 and below, the foreground stays transparent
                                                // on the DarkGray background. Example: 45 days is
                                                // shown in Gold.
                                                if (daysRemaining <= 365 && daysRemaining > 60)
                                                {
                                                    LicenseStatus_Message_Foreground = Brushes.LimeGreen;
                                                }
                                                else if (daysRemaining <= 60 && daysRemaining > 30)
                                                {
                                                    LicenseStatus_Message_Foreground = Brushes.Gold;
                                                }
                                                else if (daysRemaining <= 30 && daysRemaining > 0)
                                                {
                                                    LicenseStatus_Message_Foreground = Brushes.OrangeRed;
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
                
            // Any exception above is swallowed. Whatever message and brushes were assigned before
            // it are still published here.
            LicenseStatus_Message = message;

            // These calls are needed because the brush properties do not notify on assignment;
            // without them, bound elements would keep their earlier colours.
            OnPropertyChanged("LicenseStatus_Message_Foreground");
            OnPropertyChanged("LicenseStatus_Message_Background");
        }

    #endregion
  }
}
