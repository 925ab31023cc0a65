/*
 * Builds a numeric gauge view whose ten digit characters all share the "customStyle" resource,
 * through a dictionary created in the constructor and assigned to the gauge's DigitStyle. It keeps
 * the constructor's license flag, calls LicenseDefinitions on load, holds its view model in
 * DataContext, and exposes an internal method for setting the gauge's format string.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Numeric
{
    public partial class Numeric3View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Numeric3View(bool isEnabled)
        {
            InitializeComponent();

            // define style dictionary
            ResourceDictionary digitsStyleDictionary = new ResourceDictionary();

            // Resources here is this control's own dictionary, filled by InitializeComponent, and
            // each entry added here points at that same style.
            digitsStyleDictionary.Add("0", Resources["customStyle"]);
            digitsStyleDictionary.Add("1", Resources["customStyle"]);
            digitsStyleDictionary.Add("2", Resources["customStyle"]);
            digitsStyleDictionary.Add("3", Resources["customStyle"]);
            digitsStyleDictionary.Add("4", Resources["customStyle"]);
            digitsStyleDictionary.Add("5", Resources["customStyle"]);
            digitsStyleDictionary.Add("6", Resources["customStyle"]);
            digitsStyleDictionary.Add("7", Resources["customStyle"]);
            digitsStyleDictionary.Add("8", Resources["customStyle"]);
            digitsStyleDictionary.Add("9", Resources["customStyle"]);

            // assign style dictionary to the numeric gauge
            numericGauge.DigitStyle = digitsStyleDictionary;

            // Stored only after the digit styles are in place, and before the Loaded handler can
            // read it.
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        #region License Properties
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }
        #endregion

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        /// <summary>
        /// The string is handed straight to the gauge without checks.
        /// </summary>
        internal void SetNumericGaugeStringFormat(string format)
        {
            numericGauge.FormatString = format;
        }
    }
}
