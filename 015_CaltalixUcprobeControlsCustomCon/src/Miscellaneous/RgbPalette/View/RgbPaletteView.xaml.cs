/*
 * Code-behind for the RGB palette view. It wires up the XAML, records whether the current license
 * enables the control, exposes itself as the gauge, and reaches its view model through
 * DataContext. Its mouse handlers on the color editor set IsMouseDown on the view model. That flag
 * makes RgbPaletteViewModel.Update ignore values from the target while the button is held, so
 * incoming values do not overwrite the color being picked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using License = Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.View
{
    /// <summary>
    /// Interaction logic for RgbPaletteView.xaml
    /// </summary>
    public partial class RgbPaletteView : ProbeUserControl, IView, License.ILicenseableObject, IGauge
    {
        #region Constructors
        /// <summary>
        /// Default constructor that's required for every view
        /// </summary>
        public RgbPaletteView(bool isEnabled)
        {
            this.InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;
            // The view is passed as both the control and the licenseable object, so the license
            // check runs on every load.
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
        /// Both the preview and the normal mouse-down events set the flag, so it is raised even
        /// when a child element handles the normal event.
        /// </summary>
        private void ColorEdit_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((RgbPaletteViewModel)this.ViewModelReference).IsMouseDown = true;
        }

        private void ColorEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ((RgbPaletteViewModel)this.ViewModelReference).IsMouseDown = true;
        }

        /// <summary>
        /// Releasing the button clears the flag, and target updates are applied again.
        /// </summary>
        private void ColorEdit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ((RgbPaletteViewModel)this.ViewModelReference).IsMouseDown = false;
        }

        /// <summary>
        /// Leaving the editor also clears the flag, so releasing the button outside the editor does
        /// not leave updates blocked.
        /// </summary>
        private void ColorEdit_MouseLeave(object sender, MouseEventArgs e)
        {
            ((RgbPaletteViewModel)this.ViewModelReference).IsMouseDown = false;
        }
        #endregion
    }
}
