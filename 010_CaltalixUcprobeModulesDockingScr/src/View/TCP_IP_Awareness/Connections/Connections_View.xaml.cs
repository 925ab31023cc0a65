/*
 * A view that stores a license-enabled flag from its constructor and keeps its screen-part view
 * model as DataContext, where the XAML bindings can use it.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using UserControl = System.Windows.Controls.UserControl;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Connections
{
    public partial class Connections_View : UserControl, IView
    {
        public Connections_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// This explicit IView member is its own auto-property, so a value set through IView never
        /// reaches DataContext or the public ViewModelReference.
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            get;
            set;
        }

        public IAwarenessScreenPart ViewModelReference
        {
            // Reads null when DataContext is unset or is not an IAwarenessScreenPart.
            get { return DataContext as IAwarenessScreenPart; }
            set { DataContext = value; }
        }
    }
}
