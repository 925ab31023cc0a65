using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Globalization;

namespace Caltalix.Ucprobe.Infrastructure.Registry.View
{
    /// <summary>
    /// Interaction logic for RegistryWindow.xaml
    /// </summary>
    public partial class RegistryWindow : Window, INotifyPropertyChanged
    {
        #region Constants
        private const int TotalDays = 30;
        private const int SymbolsAllowedValue = 7;
        private const string strLicensed = "Licensed";
        private const string strUnLicensed = "Unlicensed";
        private const int MinHeightValue = 230;
        #endregion

        #region Propierties

        /// <summary>
        /// Gets or sets the days used.
        /// </summary>
        /// <value>The days used.</value>
        public int DaysUsed { get; set; }

        /// <summary>
        /// Gets or sets the days left.
        /// </summary>
        /// <value>
        /// The days left.
        /// </value>
        public int DaysLeft { get; set; }

        /// <summary>
        /// Gets or sets the symbols allowed.
        /// </summary>
        /// <value>
        /// The symbols allowed.
        /// </value>
        public string SymbolsAllowed { get; set; }

        /// <summary>
        /// Gets or sets the license status.
        /// </summary>
        /// <value>
        /// The license status.
        /// </value>
        public string LicenseStatus { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the license code.
        /// </summary>
        /// <value>
        /// The license code.
        /// </value>
        public string LicenseCode { get; set; }

        #endregion
        #region Inotify Implementation

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns whether an exception is thrown when an invalid property name
        /// is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // TypeDescriptor looks the name up among this window's public properties, so a
            // misspelled name passed to OnPropertyChanged is caught here in debug builds only,
            // since the Conditional attribute drops the call otherwise.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The base getter returns false, so a bad name only builds the message; a subclass
                // must override the getter for it to throw.
                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            this.VerifyPropertyName(propertyName);

            // Nothing is raised when no handler is attached, which is the case until bindings
            // subscribe after DataContext is set.
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                PropertyChanged(this, e);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Class RegistryWindow constructor
        /// </summary>
        public RegistryWindow()
        {
            InitializeComponent();
            // The window is its own binding source, so every {Binding} in the XAML reads the
            // properties declared here.
            DataContext = this;
            // This must follow InitializeComponent, because the bindings need to exist before
            // ReloadWindow raises their change notifications.
            InitProperties();
        }

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        private void InitProperties()
        {
            // DaysUsed is still zero at this point, so DaysLeft starts at the full TotalDays, e.g.
            // 30 - 0 = 30.
            DaysLeft = TotalDays - DaysUsed;
            LicenseCode = String.Empty;
            LicenseStatus = String.Empty;
            Description = String.Empty;

            InitLicenseState();
            ReloadWindow();
        }

        /// <summary>
        /// Reloads the window.
        /// </summary>
        private void ReloadWindow()
        {
            // The properties are plain auto-properties that raise nothing when set, so any change
            // to them shows on screen only after this method runs.
            OnPropertyChanged("DaysUsed");
            OnPropertyChanged("DaysLeft");
            OnPropertyChanged("SymbolsAllowed");
            OnPropertyChanged("LicenseCode");
            OnPropertyChanged("LicenseStatus");
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Inits the state of the license.
        /// </summary>
        private void InitLicenseState()
        {
            ReloadWindow();
        }

        /// <summary>
        /// Sets the controls on un licensed.
        /// </summary>
        /// <param name="description">The description.</param>
        private void SetControlsOnUnLicensed(string description)
        {

            // The status, description and symbol count set in this method reach the bound text
            // blocks only once ReloadWindow raises their notifications.
            LicenseStatus = strUnLicensed;
            Description = description;
            btnActivate.IsEnabled = true;
            btnChangeCode.IsEnabled = false;

            //Panel Summary
            summaryPanel.Visibility = Visibility.Collapsed;
            summaryPanel.Title = "Unlicensed Version";

            //Panel Options
            optionsPanel.Visibility = Visibility.Visible;
            // Both licence states reset the height to 230, the same value as the XAML Height, so
            // the window never keeps a size from the other state.
            this.Height = MinHeightValue;
            // The invariant culture keeps the count free of culture-specific digits or separators.
            SymbolsAllowed = (SymbolsAllowedValue).ToString(CultureInfo.InvariantCulture);

            //Panel Days Left
            grdDaysLeft.Visibility = Visibility.Visible;
            txtDaysUsed.Text = "DAYS USED";
            txtDaysUsed.FontSize = 14;

            (mainGauge as ComponentArt.Win.DataVisualization.Gauges.ScaledGauge).Maximum = TotalDays;
        }

        /// <summary>
        /// Sets the controls on licensed.
        /// </summary>
        private void SetControlsOnLicensed()
        {
            // The licensed state reverses the unlicensed one: Activate is turned off, Change Code
            // is turned on, and the days-left row is hidden.
            LicenseStatus = strLicensed;
            Description = String.Empty;
            btnActivate.IsEnabled = false;
            btnChangeCode.IsEnabled = true;

            //Panel Summary
            summaryPanel.Visibility = Visibility.Collapsed;
            summaryPanel.Title = "Licensed Version";

            //Panel Options
            optionsPanel.Visibility = Visibility.Visible;
            this.Height = MinHeightValue;
            SymbolsAllowed = "Unlimited";

            //Panel Days Left
            grdDaysLeft.Visibility = Visibility.Collapsed;
            // The smaller font makes room for a caption that is longer than "DAYS USED".
            txtDaysUsed.Text = "SUBSCRIPTION EXPIRES IN";
            txtDaysUsed.FontSize = 11;
            
            (mainGauge as ComponentArt.Win.DataVisualization.Gauges.ScaledGauge).Maximum = 360;
            SetTotalDays();
        }

        /// <summary>
        /// Sets the total days.
        /// </summary>
        private void SetTotalDays()
        {
            
        }

        /// <summary>
        /// Handles the activate button click.
        /// </summary>
        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // This only pushes the current property values to the screen and does not change the
            // licence state.
            ReloadWindow();
        }

        private void btnChangeCode_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
