/*
 * A slider control that takes its view model through the DataContext, forwards the start and end
 * of a thumb drag to a SliderViewModel, and hands itself to LicenseDefinitions once loaded so
 * license rules apply to it. The constructor stores the license flag before the Loaded handler can
 * run, so the flag is already set when ControlView_Loaded receives the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.ViewModel;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.View
{
    /// <summary>
    /// Interaction logic for SliderView.xaml
    /// </summary>
    public partial class SliderView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public SliderView(bool isEnabled)
        {
            InitializeComponent();

            this.IsEnabledWithCurrentLicense = isEnabled;
            this.Loaded += (s, eArgs) =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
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
        /// Reads and writes the DataContext, so bindings in the view follow whatever view model is
        /// assigned here; a DataContext that is not a ViewModelBase reads back as null.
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

        #region IGauge Members
        public Control Gauge
        {
            get 
            {
                return this;
            }
        }
        #endregion

        /// <summary>
        /// Both drag handlers expect the DataContext to be a SliderViewModel while a drag is in
        /// progress.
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
