/*
 * Wraps a XAML gauge as a view that carries a license flag from its constructor. It hands itself
 * to LicenseDefinitions once loaded and keeps its view model in DataContext for bindings.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Vertical
{
    public partial class Linear1View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Linear1View(bool isEnabled)
        {
            // Has to run first, because it builds the XAML content before anything else touches
            // the control.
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
            set { DataContext = value; }
        }

        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
    }
}
