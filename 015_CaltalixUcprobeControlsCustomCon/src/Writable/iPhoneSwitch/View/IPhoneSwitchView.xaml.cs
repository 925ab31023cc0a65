using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSwitch.View
{
    /// <summary>
    /// Interaction logic for iPhoneSwitchView.xaml
    /// </summary>
    public partial class IPhoneSwitchView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="IPhoneSwitchView"/> class.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public IPhoneSwitchView(bool isEnabled)
        {
            InitializeComponent();           

            IsEnabledWithCurrentLicense = isEnabled;
            // The license check runs only once the view has loaded, after
            // IsEnabledWithCurrentLicense is already set.
            Loaded += (object s, RoutedEventArgs eArgs) =>
                {
                    LicenseDefinitions.ControlView_Loaded(this, this);
                };
            // Picks the registered font whose source matches the default button font; when none
            // matches, FontFamily is null.
            this.FontFamily = Infrastructure.Model.Definitions.GetRegisteredFonts().Where(x=>x.Source.Equals(Infrastructure.View.Diagram.CustomControl.DefaultFontFamilyButtons)).FirstOrDefault();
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
                // The switch view is itself the gauge it exposes.
                return this;
            }
        }

        /// <summary>
        /// default DataContext
        /// </summary>
        public Infrastructure.ViewModel.ViewModelBase ViewModelReference
        {
            get
            {
                return DataContext as Infrastructure.ViewModel.ViewModelBase;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
