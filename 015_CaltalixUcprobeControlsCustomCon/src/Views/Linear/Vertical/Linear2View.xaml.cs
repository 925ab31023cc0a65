/*
 * Hosts a gauge defined in XAML and stores the license flag it is constructed with. On load it
 * calls LicenseDefinitions with itself, and it exposes DataContext as a typed view model
 * reference.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Vertical
{
    public partial class Linear2View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Linear2View(bool isEnabled)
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
            get { return DataContext as ViewModelBase; }
            // Setting this replaces DataContext, which all bindings in the XAML inherit and bind
            // to.
            set { DataContext = value; }
        }

        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
    }
}
