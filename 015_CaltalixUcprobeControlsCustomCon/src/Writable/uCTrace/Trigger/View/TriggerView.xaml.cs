/*
 * Trigger panel that presents itself to the host as a gauge and hands its license state to
 * LicenseDefinitions when loaded. Its DataContext is the TriggerViewModel. The checkbox handlers
 * write one byte, 1 when checked and 0 when unchecked, to the symbol carried in each checkbox's
 * Tag. A button opens the popup beside it, and the reset button zeroes the recording counter of
 * the TraceTrigger in its Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.View
{
    /// <summary>
    /// Interaction logic for TriggerView.xaml
    /// </summary>
    public partial class TriggerView : IView, IGauge
    {
        /// <summary>
        /// isEnabled is kept in IsEnabledWithCurrentLicense, and each Loaded event passes this view
        /// to LicenseDefinitions.ControlView_Loaded.
        /// </summary>
        public TriggerView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        #region IGauge Members

        /// <summary>
        /// Reading gives null when the DataContext is not a ViewModelBase. Setting replaces the
        /// DataContext, so all bindings in the view switch to the new model.
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get
            {
                return DataContext as ViewModelBase;
            }
            set
            {
                DataContext = value;
            }
        }

        public Control Gauge
        {
            get
            {
                return this;
            }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TableListView.ItemsSource = TriggerViewModel.Table.Rows;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var symbTag = (sender as CheckBox).Tag as TriggerSymbol<bool>;

            ((TriggerViewModel)(ViewModelReference)).PerformWrite(symbTag.Symbol, new byte[] { 1 });
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var symbTag = (sender as CheckBox).Tag as TriggerSymbol<bool>;

            ((TriggerViewModel)(ViewModelReference)).PerformWrite(symbTag.Symbol, new byte[] { 0 });
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button == null) return;

            // The button must sit in a StackPanel whose second child, at index 1, is the Popup.
            var popUpMenu = (((StackPanel)button.Parent).Children[1]) as Popup;
            popUpMenu.IsOpen = true;
            // With StaysOpen false, a click outside the popup closes it.
            popUpMenu.StaysOpen = false;
        }

        private void BtnResetCounterClick(object sender, RoutedEventArgs e)
        {
            var trace = (sender as Button).Tag as TraceTrigger;
            trace.RecordingsCtr = 0;
        }
    }
}
