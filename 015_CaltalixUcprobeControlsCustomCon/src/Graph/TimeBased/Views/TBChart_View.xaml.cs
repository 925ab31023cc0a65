/*
 * Hosts a chart surface (the `chart` element) inside a user control that exposes it through gauge,
 * view and licensing interfaces. The constructor records whether the current license enables the
 * control and asks LicenseDefinitions to handle it once loaded. It also subscribes to the
 * application-wide hardware acceleration setting, so the chart's renderer follows that setting.
 * Callers should invoke UnsubscribeEvents when discarding the view, because the static event
 * otherwise keeps a reference to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Extensions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Common;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using SciChart.Charting.Model;
using SciChart.Charting.Visuals;
using System;
using SciChart.Charting.Visuals.Axes;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Views
{
    /// <summary>
    /// Interaction logic for TBChart_View.xaml
    /// </summary>
    public partial class TBChart_View :  UserControl, IView, ILicenseableObject, IGauge, IGraphView
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TBChart_View"/> class.
        /// </summary>
        public TBChart_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;


            // Runs on every Loaded event, which WPF raises again whenever the control is re-added
            // to the visual tree.
            this.Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);

            //hook into app settings
            AppSettings.OnHardwareAccelerationChanged -= AppSettings_OnHardwareAccelerationChanged;
            // Removing before adding keeps this instance from holding two subscriptions, so each
            // setting change is applied once.
            AppSettings.OnHardwareAccelerationChanged += AppSettings_OnHardwareAccelerationChanged;
        }

        private void AppSettings_OnHardwareAccelerationChanged(bool isEnabled)
        {
            // Passes the chart and the new flag to DirectXHelper each time the application setting
            // changes.
            DirectXHelper.SetTryApplyDirectXRenderer(chart, isEnabled);
        }

        internal void UnsubscribeEvents()
        {
            AppSettings.OnHardwareAccelerationChanged -= AppSettings_OnHardwareAccelerationChanged;
        }

        #endregion

        #region IGauge

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        public ViewModelBase ViewModelReference
        {
            // Returns null when the DataContext is not a ViewModelBase.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        public Control Gauge
        {
            get { return this; }
        }
        
        #endregion

        [CLSCompliant(false)]
        public SciChartSurface ChartMainObject
        {
            // Exposes the named chart element so graph code can work on the SciChart surface
            // directly.
            get { return chart; }
        }

        public void SetDefaultLayout()
        {            
        }
    }
}
