/*
 * Code-behind exposing the toggle button view to its host: the license flag set at construction,
 * the view model held in DataContext, and the control itself as the gauge. The license check runs
 * when the view is loaded.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.ToggleButton.View
{

    /// <summary>
    /// Interação lógica para ToggleButtonView.xaml
    /// </summary>
    public partial class ToggleButtonView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        /// <summary>
        /// The Loaded handler passes this view as both arguments to the license check.
        /// </summary>
        public ToggleButtonView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// Reading returns null when the DataContext is not a ViewModelBase.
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

        public Control Gauge
        {
            get { return this; }
        }
    }
}
