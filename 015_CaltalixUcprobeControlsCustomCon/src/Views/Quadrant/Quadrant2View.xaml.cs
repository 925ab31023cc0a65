/*
 * Wraps a ComponentArt-based gauge defined in XAML as a license-aware view. The constructor stores
 * whether the current license enables it, and LicenseDefinitions receives the control as both
 * arguments once it loads. The view model is kept in DataContext, and Gauge returns the control
 * itself.
 */
using System.ComponentModel;
using System.Windows;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Quadrant
{
    public partial class Quadrant2View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Quadrant2View(bool isEnabled)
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
            // Assigning here sets DataContext directly, so a value that is not a ViewModelBase
            // makes the getter return null.
            set { DataContext = value; }
        }

        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
    }
}
