/*
 * Code-behind for a XAML gauge control. The constructor builds the visual tree, stores the
 * caller's license flag and registers a Loaded handler that passes the control to
 * LicenseDefinitions. The view model lives only in DataContext, and Gauge returns the control
 * itself.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Semicircle
{
    public partial class Semicircle3View : Infrastructure.Styles.ProbeUserControl, Infrastructure.View.IView, ILicenseableObject, Infrastructure.View.IGauge
    {
        public Semicircle3View(bool isEnabled)
        {
            this.InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
            // The license handler runs on Loaded, not in the constructor, so it receives the
            // control once it is loaded. The same instance is passed both as the view and as the
            // licensed object.
            this.Loaded += (s, eArgs)
                =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
        }

        #region ILicenseableObject
        /// <summary>
        /// Every instance reports the shared LicenseDefinitions value rather than a per-view one.
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        #endregion

        public Infrastructure.ViewModel.ViewModelBase ViewModelReference
        {
            get
            {
                // Returns null when DataContext is unset or is not a ViewModelBase.
                return this.DataContext as Infrastructure.ViewModel.ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }
        public Control Gauge
        {
            get
            {
                return this;
            }
        }
    }
}
