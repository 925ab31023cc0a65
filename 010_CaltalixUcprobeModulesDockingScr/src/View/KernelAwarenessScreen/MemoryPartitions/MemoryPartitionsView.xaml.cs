/*
 * Code-behind for a license-gated memory partitions view. It keeps the license flag from its
 * constructor, hands itself to LicenseDefinitions.ControlView_Loaded when loaded, and stores its
 * screen-part view model as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.MemoryPartitions;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.MemoryPartitions
{
    public partial class MemoryPartitionsView : UserControl, IView, ILicenseableObject
    {
        public MemoryPartitionsView(bool isEnabled)
        {
            InitializeComponent();
            // Assigned in the constructor so the value exists before the Loaded handler runs.
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }

        ViewModelBase IView.ViewModelReference { get; set; }
        /// <summary>
        /// Uses DataContext as storage; reading returns null unless DataContext is a
        /// MemoryPartitionsViewModel. The explicit IView.ViewModelReference keeps a separate value
        /// and never changes DataContext.
        /// </summary>
        public IAwarenessScreenPart ViewModelReference
        {
            get { return DataContext as MemoryPartitionsViewModel; }
            set { DataContext = value; }
        }

    }
}
