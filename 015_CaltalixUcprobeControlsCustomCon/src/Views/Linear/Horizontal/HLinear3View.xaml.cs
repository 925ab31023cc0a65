/*
 * Builds a gauge view from its XAML and keeps the license flag passed to the constructor. On load,
 * the control hands itself to LicenseDefinitions as both arguments, and it carries its view model
 * in DataContext.
 */
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Views.Linear.Horizontal
{
    public partial class HLinear3View : ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        public HLinear3View(bool isEnabled)
        {
            InitializeComponent();
            
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        #region License Properties
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }
        #endregion

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The new modifier hides any inherited Gauge member, so callers get this control itself,
        /// not a child element.
        /// </summary>
        public new System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
    }
}
