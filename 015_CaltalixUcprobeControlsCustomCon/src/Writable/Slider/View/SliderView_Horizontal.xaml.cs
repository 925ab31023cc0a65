/*
 * A slider control that uses its DataContext as the view model and relays thumb drag start and
 * completion to a SliderViewModel, so the view model knows when the user is dragging. The license
 * flag passed to the constructor is stored before the Loaded handler is registered. Once the
 * control loads, it is handed to LicenseDefinitions.ControlView_Loaded as both the control and the
 * licensed object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.ViewModel;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.View
{
    /// <summary>
    /// Interaction logic for SliderView_Horizontal.xaml
    /// </summary>
    public partial class SliderView_Horizontal : UserControl, IView, ILicenseableObject, IGauge
    {
        public SliderView_Horizontal(bool isEnabled)
        {
            InitializeComponent();

            this.IsEnabledWithCurrentLicense = isEnabled;
            this.Loaded += (s, eArgs) =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
        }

        public Control Gauge
        {
            get
            {
                return this;
            }           
        }

        #region ILicenseableObject Members

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense
        { get; set; }

        #endregion

        #region IView Members

        /// <summary>
        /// Setting this replaces the DataContext; a DataContext that is not a ViewModelBase reads
        /// back as null.
        /// </summary>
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

        /// <summary>
        /// Both drag handlers expect the DataContext to be a SliderViewModel.
        /// </summary>
        private void SliderControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            ((this.ViewModelReference) as SliderViewModel).DragStarted();
        }

        private void SliderControl_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            ((this.ViewModelReference) as SliderViewModel).DragCompleted();
        }
    }
}
