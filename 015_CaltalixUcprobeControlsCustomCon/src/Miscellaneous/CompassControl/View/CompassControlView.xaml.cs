/*
 * Hosts a license-aware compass view that keeps its view model in DataContext and exposes itself
 * as the gauge. It holds no compass logic itself.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CompassControl.View
{
    public partial class CompassControlView : ProbeUserControl, IView, IGauge
    {
        /// <summary>
        /// The license flag is set right after the XAML is built, before the Loaded handler can
        /// run.
        /// </summary>
        public CompassControlView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;

            // This view is passed as both arguments to the shared license handler when it loads.
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }
        #region IView interface implementation
        /// <summary>
        /// Checks if the control is enabled with the current license.
        /// </summary>
        public Boolean IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// license information about control
        /// </summary>
        public LicenseObjects LicenseObject
        {
            // Every instance returns the same shared LicenseDefinitions value.
            get { return LicenseDefinitions.LicenseObjects; }
        }
        /// <summary>
        /// The getter returns null if DataContext holds something other than a ViewModelBase.
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get
            {
                return DataContext as ViewModelBase;
            }
            set
            {
                DataContext = value;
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
