/*
 * A view that holds its view model in DataContext and passes selection changes in the XAML's
 * Syncfusion control on to that view model. The constructor stores the license flag it is given.
 */
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.InterfaceStatistics;
using Syncfusion.Windows.Tools.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.InterfaceStatistics
{
    public partial class InterfaceStatistics_View : UserControl, IView
    {
        public InterfaceStatistics_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// An independent auto-property; assigning through IView leaves DataContext untouched.
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            get;
            set;
        }

        public IAwarenessScreenPart ViewModelReference
        {
            // The getter casts to the concrete InterfaceStatistics_ViewModel, so any other
            // IAwarenessScreenPart assigned through the setter reads back as null.
            get { return DataContext as InterfaceStatistics_ViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Each selection change asks the view model to react to the newly selected interface; if
        /// DataContext is not that view model, the event is ignored.
        /// </summary>
        private void RtcSettingsSelectedItemChangedEvent(object sender, SelectedItemChangedEventArgs e)
        {
            if (ViewModelReference is InterfaceStatistics_ViewModel)
            {
                (ViewModelReference as InterfaceStatistics_ViewModel).OnSelectedInterfaceChanged();
            }
        }
    }
}
