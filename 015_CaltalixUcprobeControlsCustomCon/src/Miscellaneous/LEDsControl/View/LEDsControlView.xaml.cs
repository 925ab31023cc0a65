/*
 * A WPF user control that presents itself to the host as a view, a licensable object and a gauge.
 * The constructor stores the license flag it is given. Each Loaded event passes the control to
 * LicenseDefinitions.ControlView_Loaded. ViewModelReference reads and writes DataContext directly,
 * so the bound view model and the reference cannot diverge.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.LEDsControl.View
{
    /// <summary>
    /// Interaction logic for LEDsControlView.xaml
    /// </summary>
    public partial class LEDsControlView : UserControl, IView, ILicenseableObject, IGauge
    {
        #region Construction
        public LEDsControlView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            // Loaded can fire again if the control is re-added to the tree, and the license call
            // repeats each time.
            this.Loaded += 
                (s,eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);

        }
        #endregion

        #region ILicenseableObject Members

        /// <summary>
        /// Initialised from the constructor argument and left publicly settable.
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        #endregion

        #region IView Members

        public ViewModelBase ViewModelReference
        {
            get
            {
                // Returns null rather than throwing when DataContext is unset or of another type.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion
        # region IGauge
        public Control Gauge
        {
            // The gauge is this same view instance.
            get { return this; }
        }
        #endregion
    }
}
