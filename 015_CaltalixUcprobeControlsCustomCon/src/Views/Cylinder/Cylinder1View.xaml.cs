/*
 * Code-behind for a license-aware gauge view. The constructor loads the XAML, keeps the license
 * flag and runs the shared license hook on Loaded, while the IView and IGauge members return the
 * data context as a view model and the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.View ;
using Caltalix.Ucprobe.Infrastructure.ViewModel ;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Cylinder
{
    /// <summary>
    /// Interaction logic for Cylinder1View.xaml
    /// </summary>
    public partial class Cylinder1View : ProbeUserControl, IView, IGauge
    {
        public Cylinder1View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            // The flag is set before this handler is attached, so it holds the constructor value
            // when Loaded fires unless the public setter has changed it.
            this.Loaded += (s, eArgs) => { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        #region IView Members

        /// <summary>
        /// Every instance returns the same static LicenseDefinitions value.
        /// </summary>
        public LicenseObjects LicenseObject { get { return (LicenseDefinitions.LicenseObjects); } }
        public bool IsEnabledWithCurrentLicense { get; set; }

        public Caltalix.Ucprobe.Infrastructure.ViewModel.ViewModelBase ViewModelReference
        {
            get
            {
                // Null when the data context is not a ViewModelBase.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion

        #region IGauge Members

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        #endregion
    }
}
