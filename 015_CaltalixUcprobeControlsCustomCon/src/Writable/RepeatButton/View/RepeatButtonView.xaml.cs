/*
 * Wraps a XAML-defined control so it can serve as a licensed view and as its own gauge. The
 * constructor records whether the current license enables it. Each time the control's Loaded event
 * fires, it hands itself to LicenseDefinitions.ControlView_Loaded as both the view and the
 * licenseable object. ViewModelReference reads and writes DataContext and returns null whenever
 * DataContext holds something other than a ViewModelBase.
 */
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.RepeatButton.View
{
    public partial class RepeatButtonView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public RepeatButtonView(bool isEnabled)
            : base()
        {
            InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;

            // WPF can raise Loaded more than once if the control is removed and re-added to the
            // visual tree, so the license check may run repeatedly.
            Loaded += (s, eArgs) =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
        }

        #region "ILicenceableObject"
        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }
        public bool IsEnabledWithCurrentLicense { get; set; }
        #endregion

        #region IView Implementation
        public ViewModelBase ViewModelReference
        {
            get
            {
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion

        #region IGauge
        public Control Gauge
        {
            get { return this; }
        }
        #endregion
    }
}
