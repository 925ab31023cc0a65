/*
 * Wraps a gauge defined in the XAML as a license-aware view. The constructor stores the license
 * flag it is given and leaves the rest of the license handling to LicenseDefinitions once the
 * control loads. The view model reaches the control through DataContext.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Horizontal
{
    public partial class HLinear1View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public HLinear1View(bool isEnabled)
        {
            InitializeComponent();
            
            IsEnabledWithCurrentLicense = isEnabled;
            // The handler is attached after the flag is set, so it sees the constructor's value.
            // WPF can raise Loaded again if the control is put back into a visual tree, and the
            // handler runs each time.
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
    }
}
