/*
 * A view that keeps the license-enabled flag passed to its constructor and uses DataContext to
 * hold its screen-part view model, which its XAML bindings draw on.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using UserControl = System.Windows.Controls.UserControl;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Timers
{
    public partial class Timers_View : UserControl, IView
    {
        public Timers_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// A separate auto-property, not linked to DataContext; values set through IView stay here.
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            get;
            set;
        }

        public IAwarenessScreenPart ViewModelReference
        {
            // Gives null if DataContext is empty or is not an IAwarenessScreenPart.
            get { return DataContext as IAwarenessScreenPart; }
            set { DataContext = value; }
        }
    }
}
