/*
 * A licensed terminal view that exposes itself as the gauge control, holds the license flag passed
 * to its constructor, and sends its view model to both itself and the inner MainView.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.Styles;
namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for TerminalWindow.xaml
    /// </summary>
    public partial class TerminalWindowView : ProbeUserControl, IView, IGauge
    {
        #region IView Members

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// The getter reads only this control's DataContext and yields null when that is not a
        /// ViewModelBase.
        /// </summary>
        public ViewModelBase ViewModelReference 
        {
            get { return this.DataContext as ViewModelBase; }
            set 
            {  
                this.MainView.DataContext = value;
                this.DataContext = value;
            }
        }

        public System.Windows.Controls.Control Gauge
        {
            get
            {
                return this;
            }
        }

        #endregion

        
        /// <summary>
        /// The constructor takes in 'isEnabled' which is used to approve/disable the controls availability for the current license.
        /// </summary>
        /// <param name="isEnabled"></param>
        public TerminalWindowView(bool isEnabled)
        {
            InitializeComponent();

            IsEnabledWithCurrentLicense = isEnabled;

            // Runs the license check on every Loaded event, which WPF raises again each time the
            // control re-enters the visual tree; the flag is assigned before this, so it is
            // already set when the handler runs.
            this.Loaded += (s, eArgs) =>
            {
                LicenseDefinitions.ControlView_Loaded(this, this);
            };
        }

        
    }
}
