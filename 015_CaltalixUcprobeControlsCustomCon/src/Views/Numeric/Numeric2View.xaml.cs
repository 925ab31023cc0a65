/*
 * Sets up a numeric gauge from the XAML so that every digit from 0 to 9 is drawn with one style
 * from this control's resources. It then stores the license flag and defers license work to
 * LicenseDefinitions until the control loads. Assembly-internal code can later swap the gauge's
 * number format, and the view model lives in DataContext.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Numeric
{
    public partial class Numeric2View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Numeric2View(bool isEnabled)
        {
            // Has to come before the style setup, because it loads the resources read through
            // Resources["customStyle"] and assigns the numericGauge field.
            InitializeComponent();

            // define style dictionary
            ResourceDictionary digitsStyleDictionary = new ResourceDictionary();

            // The same style object is stored under ten digit keys, so changing that one resource
            // changes every digit.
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
        /// Internal, so only this assembly can change the display format, and each call overwrites
        /// the previous one.
        /// </summary>
        internal void SetNumericGaugeStringFormat(string format)
        {
            numericGauge.FormatString = format;
        }
    }
}
