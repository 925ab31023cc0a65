using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Extensions;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using SciChart.Charting.Visuals;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views
{
    /// <summary>
    /// Interaction logic for GraphView.xaml
    /// </summary>
    public partial class GraphView : UserControl, IView, ILicenseableObject, IGauge, IGraphView
    {
        public GraphView(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;

            //Se solicita a al clase estatica licenseDefinition que realice una acciñn si la licencia es incorrecta. Se tiene que subcribir al eveno Loaded
            this.Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);

            //Subscribir el evento de cambio de estado de hardware acceleration
            AppSettings.OnHardwareAccelerationChanged -=
                AppSettings_OnHardwareAccelerationChanged;
            AppSettings.OnHardwareAccelerationChanged +=
                AppSettings_OnHardwareAccelerationChanged;
        }

        /// <summary>
        /// Applies to this chart only, each time the global setting changes; the state at
        /// construction is not applied here.
        /// </summary>
        private void AppSettings_OnHardwareAccelerationChanged(bool isEnabled)
        {
            DirectXHelper.SetTryApplyDirectXRenderer(chart, isEnabled);
        }

        /// <summary>
        /// Call when the view is discarded, or the static event keeps it alive and still updating
        /// its chart.
        /// </summary>
        internal void UnsubscribeEvents()
        {
            //Unsubscribir el evento de cambio de estado de hardware acceleration
            AppSettings.OnHardwareAccelerationChanged -=
                AppSettings_OnHardwareAccelerationChanged;
        }

        #region ILicenseableObject members

        public LicenseObjects LicenseObject
        {
            // Every instance reports the same shared license objects.
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion ILicenseableObject members

        #region IView members

        public ViewModelBase ViewModelReference
        {
            // Returns null when the DataContext is not a ViewModelBase.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        #endregion IView members

        #region IGauge members

        public Control Gauge
        {
            // The view itself is the gauge control.
            get { return this; }
        }

        #endregion IGauge members

        #region IGraphView members

        [System.CLSCompliant(false)]
        public SciChartSurface ChartMainObject
        {
            get { return chart; }
        }

        public void HidePauseButton()
        {
            btnPause.Visibility = Visibility.Collapsed;
        }

        #endregion IGraphView members

        /// <summary>
        /// Left empty on purpose; this view has no default layout to restore.
        /// </summary>
        public void SetDefaultLayout()
        {
            //NOTHING IS DONE TO THE DEFAULT LAYOUT
        }
    }
}
