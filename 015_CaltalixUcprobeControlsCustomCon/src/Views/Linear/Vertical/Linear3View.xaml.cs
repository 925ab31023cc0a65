/*
 * Presents a XAML gauge as a license-aware view. The constructor records the enabling flag, the
 * Loaded event triggers LicenseDefinitions, and the view model travels through DataContext.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Vertical
{
    public partial class Linear3View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public Linear3View(bool isEnabled)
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

        /// <summary>
        /// Set in the constructor before Loaded can fire, and left open to later writes by callers.
        /// </summary>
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
