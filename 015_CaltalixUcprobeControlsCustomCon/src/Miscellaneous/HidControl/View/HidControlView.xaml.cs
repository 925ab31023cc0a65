/*
 * A WPF user control that presents itself to the host as a view, a licensable object and a gauge.
 * The constructor records whether the current license enables it. Each time the control is loaded,
 * it passes itself to LicenseDefinitions.ControlView_Loaded. The view model lives in DataContext,
 * so bindings and ViewModelReference always see the same object.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.HidControl.View
{
    /// <summary>
    /// Interaction logic for HidControlView.xaml
    /// </summary>
    public partial class HidControlView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        #region Construction
        public HidControlView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            // Subscribing to Loaded defers the license call until the control enters the visual
            // tree. This is passed as both arguments.
            this.Loaded += 
                (s,eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);

        }
        #endregion

        #region IView Members

        public ViewModelBase ViewModelReference
        {
            get
            {
                // The as-cast yields null instead of throwing when DataContext is unset or not a
                // ViewModelBase.
                return DataContext as ViewModelBase;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion
        #region ILicenseableObject Members
        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        /// <summary>
        /// Set from the constructor argument, but publicly settable afterwards.
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }
        #endregion
        # region IGauge

        public Control Gauge
        {
            // The gauge is the view itself.
            get { return this; }
        }
        #endregion
    }
}
