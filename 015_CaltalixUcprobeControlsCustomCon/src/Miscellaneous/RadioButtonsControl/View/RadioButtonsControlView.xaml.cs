/*
 * Code-behind for the radio button control's view. It wires up the XAML, records whether the
 * current license enables the control, and exposes itself as both the gauge and the
 * license-checked object. The view model is reached through DataContext, and double-clicking a
 * list item checks the option that item shows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using License = Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.View
{
    /// <summary>
    /// Interaction logic for RadioButtonsControlView.xaml
    /// </summary>
    public partial class RadioButtonsControlView : UserControl, IView, License.ILicenseableObject, IGauge
    {
        #region Constructors
        /// <summary>
        /// Default constructor that's required for every view
        /// </summary>
        public RadioButtonsControlView(bool isEnabled)
        {
            this.InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
            // The view is passed twice, as the control and as the licenseable object, so the
            // license check runs each time the view is loaded into the visual tree.
            Loaded += (s, eArgs) => License.LicenseDefinitions.ControlView_Loaded(this, this);
        }
        #endregion

        #region Interface Implementation
        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        public License.LicenseObjects LicenseObject
        {
            get
            {
                return License.LicenseDefinitions.LicenseObjects; 
            }
        }

        public ViewModelBase ViewModelReference
        {
            get
            {
                // Returns null when the data context is not a ViewModelBase.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        public Control Gauge
        {
            get
            {
                return this;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Double-clicking a row checks the RadioOption shown by that ListViewItem, so the item's
        /// content must be a RadioOption.
        /// </summary>
        private void HandleDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (((ListViewItem)sender).Content as RadioOption).IsChecked = true;
        }
        #endregion
    }
}
