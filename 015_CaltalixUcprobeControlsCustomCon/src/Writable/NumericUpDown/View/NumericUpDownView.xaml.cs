using Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using System;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Syncfusion.Windows.Shared;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.View
{
    /// <summary>
    /// Interaction logic for NumericUpDownView.xaml
    /// </summary>
    public partial class NumericUpDownView : UserControl, IView, ILicenseableObject, IGauge
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownView"/> class.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public NumericUpDownView(bool isEnabled)
        {
            // Saves the license flag before Loaded fires, because the Loaded handler hands this
            // view to the license check.
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (object s, RoutedEventArgs eArgs) =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
        }

        /// <summary>
        /// view ViewModelBase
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

        #region ILicenseableObject
        /// <summary>
        /// Returns against wich object is defined the license 
        /// </summary>
        /// <value>
        /// LicenseObject instance 
        /// </value>
        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        /// <summary>
        /// Informa si el widget se encuentra activado, completando la interfaz para los licensed widgets
        /// </summary>
        public Boolean IsEnabledWithCurrentLicense
        {
            get;
            set;
        }
        #endregion ILicenseableObject

        /// <summary>
        /// Returns the Gauge contained in this view.
        /// </summary>
        public Control Gauge
        {
            get
            {
                // The view is itself the gauge it exposes.
                return this;
            }
        }


        /// <summary>
        /// Handles the ValueChanging event of the MainTxt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Syncfusion.Windows.Shared.ValueChangingEventArgs"/> instance containing the event data.</param>
        private void MainTxt_ValueChanging(object sender, Syncfusion.Windows.Shared.ValueChangingEventArgs e)
        {
            // Text box changes go to the view model only when the DataContext is a
            // NumericUpDownViewModel; otherwise they are dropped.
            var vm = this.ViewModelReference as NumericUpDownViewModel;
            if (vm != null)
            {
                vm.ValueChangingFromTextbox(e);
            }
        }
    }
}
