/*
 * Backs the push-button XAML view and lets it act as a licensed gauge. The view's DataContext
 * serves as its view model, and the control itself is returned as the gauge. A mouse press is
 * forwarded to PushButtonViewModel.PreviewMouseDown. The license check runs once the control has
 * loaded.
 */
using System.Windows.Input;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.View
{
    /// <summary>
    /// Interaction logic for PushButtonView.xaml
    /// </summary>
    public partial class PushButtonView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public PushButtonView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            // The license check waits for Loaded, so it runs after InitializeComponent has built
            // the visual tree rather than inside the constructor.
            Loaded += (s, eArgs) => { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        public LicenseObjects LicenseObject => LicenseDefinitions.LicenseObjects;

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        /// <summary>
        /// Runs on mouse press, so the view model writes ToggleOnValue here, while
        /// ButtonClickCommand separately writes ToggleOffValue.
        /// </summary>
        private void pushButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((ViewModelReference as PushButtonViewModel)).PreviewMouseDown();
        }

    }
}
