/*
 * Hosts a numeric gauge from the XAML and, before the view is shown, gives all ten digit
 * characters one shared style taken from the control's own resources. Like the other gauge views,
 * it records the license flag passed to its constructor and hands license handling to
 * LicenseDefinitions once loaded. It exposes its view model through DataContext and lets code in
 * the same assembly change the gauge's format string afterwards.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Numeric
{
    public partial class Numeric1View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Numeric1View(bool isEnabled)
        {
            InitializeComponent();

            // define style dictionary
            ResourceDictionary digitsStyleDictionary = new ResourceDictionary();

            // Each key from "0" to "9" maps to the same "customStyle" resource, so every digit
            // renders alike. The keys are all distinct, which matters because
            // ResourceDictionary.Add throws on a duplicate key.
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
        /// Passes the format through unchanged to the gauge, replacing any earlier value.
        /// </summary>
        internal void SetNumericGaugeStringFormat(string format)
        {
            numericGauge.FormatString = format;
        }
    }
}
