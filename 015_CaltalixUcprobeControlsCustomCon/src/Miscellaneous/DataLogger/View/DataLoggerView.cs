using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.DataLogger.View
{
    /// <summary>
    /// Data logger control view.
    /// </summary>
    public class DataLoggerView : ProbeUserControl, IView, ILicenseableObject
    {
        public DataLoggerView(bool isEnabled)
        {
            IsEnabledWithCurrentLicense = isEnabled;
            this.Loaded += delegate { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }
    }
}
