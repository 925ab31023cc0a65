/*
 * Hosts a SciChart surface named XYChart inside a WPF user control and hands it to other code
 * through ChartMainObject, with Gauge returning the control itself. The constructor records
 * whether the current license enables the control. It runs the license check once the control has
 * loaded. It also hooks a static application-settings event so that the chart's DirectX renderer
 * follows the hardware-acceleration setting, and UnsubscribeEvents releases that hook. ShowError
 * and HideError toggle an error overlay, grdError with its text in txtError, over the chart.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.Visuals;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.View
{
    /// <summary>
    /// Interaction logic for CustomXYGraphView.xaml
    /// </summary>
    public partial class CustomXYGraphView : UserControl, IView, ILicenseableObject, Caltalix.Ucprobe.Infrastructure.View.IGauge
    {
        #region Constructor

        //---------------------------
        // Constructor
        //---------------------------
        public CustomXYGraphView(bool isEnabled)
        {
            InitializeComponent();

            IsEnabledWithCurrentLicense = isEnabled;
            
            // WPF can raise Loaded more than once, for example when the control is removed from
            // the visual tree and added again, so this license check can run several times per
            // instance.
            this.Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
            
            // The event is static, so it keeps this view reachable and keeps calling it until
            // UnsubscribeEvents removes the handler. Removing before adding leaves at most one
            // subscription of this handler for this instance.
            Caltalix.Ucprobe.Common.Settings.AppSettings.OnHardwareAccelerationChanged -= AppSettings_OnHardwareAccelerationChanged;
            Caltalix.Ucprobe.Common.Settings.AppSettings.OnHardwareAccelerationChanged += AppSettings_OnHardwareAccelerationChanged;
        }

        #endregion 

        #region Methods

        //---------------------------
        // AppSettings_OnHardwareAccelerationChanged
        //---------------------------
        void AppSettings_OnHardwareAccelerationChanged(bool isEnabled)
        {
            Infrastructure.View.Extensions.DirectXHelper.SetTryApplyDirectXRenderer(this.XYChart, isEnabled);
        }

        //---------------------------
        // UnsubscribeEvents
        //---------------------------
        internal void UnsubscribeEvents()
        {
            Caltalix.Ucprobe.Common.Settings.AppSettings.OnHardwareAccelerationChanged -= AppSettings_OnHardwareAccelerationChanged;
        }
        #endregion

        #region Implementation of ILicenseableObject
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region Implementation of IView
        /// <summary>
        /// A read returns null when the DataContext holds something that is not a ViewModelBase. A
        /// write replaces the DataContext outright.
        /// </summary>
        public ViewModelBase ViewModelReference { get { return this.DataContext as ViewModelBase; } set { this.DataContext = value; } }
        #endregion

        public System.Windows.Controls.Control Gauge { get { return this; } }

        [CLSCompliant(false)]
        public SciChart.Charting.Visuals.SciChartSurface ChartMainObject
        {
            get
            {
                return this.XYChart;
            }
        }

        public void SetDefaultLayout()
        { 
            
        }

        /// <summary>
        /// The text is set before the overlay becomes visible, so the overlay shows the new
        /// message.
        /// </summary>
        internal void ShowError(string message)
        {
            txtError.Text = message;
            grdError.Visibility = Visibility.Visible;
        }

        internal void HideError()
        {
            // Collapsed rather than Hidden, so the overlay takes no layout space. txtError keeps
            // its last text until the next ShowError.
            grdError.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
