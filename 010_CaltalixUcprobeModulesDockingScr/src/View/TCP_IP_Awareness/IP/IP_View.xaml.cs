/*
 * A view that records whether the current license enables it and holds its screen-part view model
 * in DataContext, which serves as the binding source for the XAML.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using UserControl = System.Windows.Controls.UserControl;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.IP
{
    public partial class IP_View : UserControl, IView
    {
        public IP_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// A separate auto-property: a value set through IView is stored here and does not change
        /// DataContext.
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            get;
            set;
        }

        public IAwarenessScreenPart ViewModelReference
        {
            // The as cast gives null if DataContext is missing or of another type.
            get { return DataContext as IAwarenessScreenPart; }
            set { DataContext = value; }
        }
    }
}
