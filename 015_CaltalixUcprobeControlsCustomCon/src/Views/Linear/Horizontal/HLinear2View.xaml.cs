/*
 * Hosts a XAML-defined gauge and records, at construction, whether the current license enables it.
 * License handling is deferred to LicenseDefinitions when the control loads, and the view model is
 * stored in DataContext.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Horizontal
{
    public partial class HLinear2View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public HLinear2View(bool isEnabled)
        {
            InitializeComponent();
            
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
            // Returns null whenever DataContext holds something other than a ViewModelBase,
            // including a value inherited from a parent element.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
    }
}
