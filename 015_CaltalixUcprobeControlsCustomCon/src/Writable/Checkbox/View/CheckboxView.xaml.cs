/*
 * Code-behind for a checkbox gauge view. The constructor stores its license flag in
 * IsEnabledWithCurrentLicense, and once the control has loaded it is handed to
 * LicenseDefinitions.ControlView_Loaded. ViewModelReference reads and writes DataContext directly,
 * and Gauge returns the control itself.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Checkbox.View
{
    /// <summary>
    /// Interaction logic for CheckboxView.xaml
    /// </summary>
    public partial class CheckboxView : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        #region Constructors

        public CheckboxView(Boolean isEnabled)
        {
            InitializeComponent();

            this.IsEnabledWithCurrentLicense = isEnabled;

            // This runs on Loaded rather than in the constructor, so it comes after
            // InitializeComponent and after the flag is set; the control is passed as both
            // arguments.
            this.Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        #endregion

        #region ILicenseableObject Members

        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        public Boolean IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        #endregion

        #region IView Members

        public ViewModelBase ViewModelReference
        {
            get
            {
                // Yields null when DataContext is unset or is not a ViewModelBase, because the
                // cast uses as.
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// The gauge represented by the view.
        /// </summary>
        public System.Windows.Controls.Control Gauge
        {
            get
            {
                return this;
            }
        }

        #endregion
    }
}
