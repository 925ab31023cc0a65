using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSlider.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSlider.View
{
    /// <summary>
    /// Interaction logic for IPhoneSliderView.xaml
    /// </summary>
    public partial class IPhoneSliderView : Infrastructure.Styles.ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="isEnabled">Boolean value to determine if control is enabled with current license</param>
        public IPhoneSliderView(bool isEnabled)
        {
            InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
            // The license check runs on every Loaded event, and a control can be loaded more than
            // once when it is re-parented.
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }


        #region ILicenseableObject Members

        /// <summary>
        /// Licenseable object associated with this control
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }


        /// <summary>
        /// Boolean value that determines if control should be enabled with current license
        /// </summary>
        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region IView Members

        /// <summary>
        /// Data context
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get { return this.DataContext as ViewModelBase; }
            set { this.DataContext = value; }
        }



        #endregion

        #region IGauge Members

        /// <summary>
        /// Gets the actual Gauge or, this control itself
        /// </summary>
        public Control Gauge
        {
            get { return this; }
        }

        #endregion


        /// <summary>
        /// The view model is resolved from DataContext on each drag; this throws if DataContext is
        /// not an IPhoneSliderViewModel.
        /// </summary>
        private void SliderControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            (ViewModelReference as IPhoneSliderViewModel).DragStarted();
        }

        /// <summary>
        /// Wired from Thumb.DragCompleted in XAML so the view model learns when a drag ends, as a
        /// pair with DragStarted.
        /// </summary>
        private void SliderControl_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            (ViewModelReference as IPhoneSliderViewModel).DragCompleted();
        }
    }
}
