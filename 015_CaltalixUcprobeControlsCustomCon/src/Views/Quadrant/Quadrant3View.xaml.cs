/*
 * Presents a ComponentArt gauge from its XAML as a license-aware view. The constructor records the
 * license flag and defers license handling to LicenseDefinitions until the control loads, and the
 * view model is carried through DataContext.
 */
using System.Windows;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Quadrant
{
    public partial class Quadrant3View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Quadrant3View(bool isEnabled)
        {
            InitializeComponent();

            IsEnabledWithCurrentLicense = isEnabled;
            // A lambda subscription cannot be removed later, so the handler stays attached for the
            // control's lifetime and runs on every load.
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
