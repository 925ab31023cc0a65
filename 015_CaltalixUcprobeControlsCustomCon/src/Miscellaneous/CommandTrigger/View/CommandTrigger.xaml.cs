/*
 * Hosts a license-aware trigger view whose view model is held in DataContext and must be a
 * CommandTriggerViewModel. When the control loads, it looks up two storyboards from its resources
 * and ties the view model's Zoom to the grid's height divided by 115. Half a second after loading,
 * it calls Arm on the view model on the UI thread. The tooltip is rebuilt from the view model's
 * values each time it opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.View
{
    public partial class CommandTriggerView : ProbeUserControl, IView, IGauge, INotifyPropertyChanged
    {
        #region Storyboards
        /// <summary>
        /// These stay null until UserControl_Loaded looks them up by resource key.
        /// </summary>
        public Storyboard sbPalitoDown;
        public Storyboard sbPalitoUp;
        #endregion

        #region Implements INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This event is executed for every property changed
        /// </summary>
        /// <param name="propertyName">Property that is about to change</param>
        public void OnPropertyChanged(String propertyName)
        {
          // The null check keeps raising the event from throwing when nothing is subscribed.
          if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The license flag is stored before the Loaded handler runs, and that handler passes this
        /// view as both of its arguments.
        /// </summary>
        public CommandTriggerView(Boolean isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;

            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }


        /// <summary>
        /// Zoom scales with the grid height, so a grid 230 high gives Zoom 2. The value-changed
        /// hook only fires on later resizes, so Zoom is also set once directly here for the current
        /// height.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // FindResource throws if the key is missing, and "as" yields null if the resource is
            // not a Storyboard.
            sbPalitoDown = this.FindResource("PalitoDown") as Storyboard;
            sbPalitoUp = this.FindResource("PalitoUp") as Storyboard;


            DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(Grid))
                .AddValueChanged(grid, (a, b) =>
                {
                    (ViewModelReference as CommandTriggerViewModel).Zoom = (grid.ActualHeight / 115);
                });

            (ViewModelReference as CommandTriggerViewModel).Zoom = (grid.ActualHeight / 115);

            // The 500 ms wait runs on a pool thread so the UI is not blocked.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500);
                // BeginInvoke queues Arm on the dispatcher without waiting, because the pool
                // thread must not touch the bound view model.
                this.Dispatcher.BeginInvoke(new Action(() => (ViewModelReference as CommandTriggerViewModel).Arm()));
            });
        }

        /// <summary>
        /// The text is built at hover time, so it shows the values current then. The symbol name is
        /// a fixed literal.
        /// </summary>
        private void Grid_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var vmodel = (ViewModelReference as CommandTriggerViewModel);

            ((FrameworkElement)sender).ToolTip = string.Format(
              "Current Value: {0}\r\nLast Value: {1}\r\nSymbol: {2}",
              vmodel.CurrentValue,
              vmodel.LastValue,
              "OsTickCtr");
        }
        #endregion

        #region IView interface implementation
        /// <summary>
        /// license information about control
        /// </summary>
        public Boolean IsEnabledWithCurrentLicense { get; set; }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        /// <summary>
        /// The getter returns null when DataContext is not a ViewModelBase.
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
        #endregion

        #region IGauge Members

        /// <summary>
        /// The view itself serves as the gauge.
        /// </summary>
        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        #endregion
    }
}
