/*
 * Hosts the Mutexes part of the kernel awareness screen: it records the licence flag, calls the
 * licence handler on each Loaded, and keeps its view model in DataContext.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Mutexes
{
    public partial class MutexesView : UserControl, IView, ILicenseableObject
    {
        public MutexesView(bool isEnabled)
        {
            this.InitializeComponent();

            // Assigned before Loaded is hooked, so the flag is set by the time the licence handler
            // gets this view.
            this.IsEnabledWithCurrentLicense = isEnabled;

            // Registering the loaded event due to tabs not being loaded all at once.
            this.Loaded += (s, eArgs) => { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        #region Implementation of ILicenseableObject

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region Implementation of IView

        /// <summary>
        /// The explicit IView member keeps its own value, separate from DataContext and from the
        /// public ViewModelReference below.
        /// </summary>
        ViewModelBase IView.ViewModelReference { get; set; }

        public Infrastructure.View.Screen.IAwarenessScreenPart ViewModelReference
        {
            // Reads back null whenever DataContext is not a MutexesViewModel, even if the setter
            // stored another IAwarenessScreenPart.
            get { return this.DataContext as ViewModel.KernelAwarenessScreen.Mutexes.MutexesViewModel; }
            set { this.DataContext = value; }
        }

        #endregion
    }
}
