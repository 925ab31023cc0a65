/*
 * Hosts the Bitmap control's view. It takes a license flag from its creator and runs the shared
 * license check once the control has loaded. It also reports its DataContext as the view model and
 * itself as the gauge.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Bitmap.View
{
	/// <summary>
    /// Represents the view of the Bitmap control.
	/// </summary>
    public partial class BitmapView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        #region ILicenseableObject Members

        /// <summary>
        /// The isEnabled value is stored as IsEnabledWithCurrentLicense before any Loaded event can
        /// fire, so the license handler sees it.
        /// </summary>
        public BitmapView(bool isEnabled)
        {
            InitializeComponent();

            IsEnabledWithCurrentLicense = isEnabled;

            // The check is deferred to Loaded, which WPF can raise again each time the control is
            // re-added to a visual tree.
            Loaded += (s, eArgs) =>
                          {
                              LicenseDefinitions.ControlView_Loaded(this,this);
                          };
        }

        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region IView Members

        public ViewModelBase ViewModelReference
        {
            // The as-cast yields null when the DataContext holds anything other than a
            // ViewModelBase.
            get { return this.DataContext as ViewModelBase; }
            set { this.DataContext = value; }
        }

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        #endregion
    }
}
