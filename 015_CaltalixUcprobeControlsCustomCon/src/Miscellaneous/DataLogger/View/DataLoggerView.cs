/*
 * A licence-aware view for the data logger control that starts at 100 by 100 and serves as its own
 * gauge. On Loaded it passes itself to LicenseDefinitions.ControlView_Loaded, and its view model
 * travels through DataContext.
 */
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.DataLogger.View
{
    /// <summary>
    /// Data logger control view.
    /// </summary>
    public class DataLoggerView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public DataLoggerView(bool isEnabled)
        {
            // Stored as passed; the constructor only records the flag.
            IsEnabledWithCurrentLicense = isEnabled;
            Width = 100;
            Height = 100;
            // Runs on Loaded rather than here, with the view given for both arguments.
            this.Loaded += delegate { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            // The 'as' cast yields null when DataContext is unset or not a ViewModelBase.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        #region IGauge Members

        public System.Windows.Controls.Control Gauge
        {
            // Callers asking for the gauge get this control itself.
            get { return this; }
        }

        #endregion
    }
}
