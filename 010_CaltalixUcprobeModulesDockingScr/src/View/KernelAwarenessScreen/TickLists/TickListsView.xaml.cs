/*
 * Hosts the TickLists part of the kernel awareness screen: it records the licence flag, calls the
 * licence handler on each Loaded, and keeps its view model in DataContext.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.TickLists
{
    public partial class TickListsView : UserControl, IView, ILicenseableObject
    {
        public TickListsView(bool isEnabled)
        {
            this.InitializeComponent();

            // Set before Loaded is hooked, so the flag is in place whenever the licence handler
            // runs.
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
        /// The explicit IView member has its own backing value, apart from DataContext.
        /// </summary>
        ViewModelBase IView.ViewModelReference { get; set; }

        public Infrastructure.View.Screen.IAwarenessScreenPart ViewModelReference
        {
            // Casts only to the IAwarenessScreenPart interface, so any value given to the setter
            // reads back unchanged; the other views return null for types other than their own
            // view model.
            get { return this.DataContext as Infrastructure.View.Screen.IAwarenessScreenPart; }
            set { this.DataContext = value; }
        }

        #endregion
    }
}
