/*
 * Hosts the oscilloscope's main chart, overview chart and a slider section that sits above the
 * main chart's plot area. The constructor records the license flag and subscribes to the static
 * hardware-acceleration event, so the view stays attached to that event until UnsubscribeEvents is
 * called. Each resize of the main chart re-aligns the slider with the Y axes. Slider drag events
 * and mouse-downs on the cursor panel are passed to the OscilloscopeViewModel held in DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComponentArt.Win.DataVisualization.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Extensions;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View
{
    public partial class OscilloscopeView : UserControl, IView, ILicenseableObject, IGauge, IGraphView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OscilloscopeView(bool isEnabled)
        {
            InitializeComponent();
            this.IsEnabledWithCurrentLicense = isEnabled;

            // Add subscription
            AppSettings.OnHardwareAccelerationChanged -= this.AppSettings_OnHardwareAccelerationChanged;
            // Because the event is static, it keeps a reference to this view until
            // UnsubscribeEvents removes the handler.
            AppSettings.OnHardwareAccelerationChanged += this.AppSettings_OnHardwareAccelerationChanged;
        }


        #region OnHardware handler
        /// <summary>
        /// Whenever the Hardware Acceleration value is changed by the user, this method updates the acceleration operation
        /// </summary>
        /// <param name="isEnabled">true: enable it; false: disable it.</param>
        private void AppSettings_OnHardwareAccelerationChanged(bool isEnabled)
        {
            // The same setting goes to both the main chart and the overview chart, so the two
            // always render the same way.
            DirectXHelper.SetTryApplyDirectXRenderer(chart, isEnabled);
            DirectXHelper.SetTryApplyDirectXRenderer(overview_Chart, isEnabled);
        }


        /// <summary>
        /// Detaches the handler added in the constructor; after this, acceleration changes no
        /// longer reach either chart.
        /// </summary>
        internal void UnsubscribeEvents()
        {
            AppSettings.OnHardwareAccelerationChanged -= this.AppSettings_OnHardwareAccelerationChanged;
        }
        #endregion


        #region IView, IGauge Implementation

        /// <summary>
        /// Gets the license object of this view
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }


        /// <summary>
        /// Property that returns true if this object is enabled with the current license. False otherwise.
        /// </summary>
        public bool IsEnabledWithCurrentLicense { get; set; }


        /// <summary>
        /// Returns the ViewModel associated with the view (Gauge)
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            // Returns null when DataContext is not a ViewModelBase.
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }


        public Control Gauge
        {
            get { return this; }
        }

        #endregion


        #region Main Chart Object

        /// <summary>
        /// Chart behavior
        /// </summary>
        [CLSCompliant(false)]
        public SciChartSurface ChartMainObject
        {
            get { return chart; }
        }


        /// <summary>
        /// Fits the visualization section of the FormattedSlider to fit between the Axis of the Chart
        /// </summary>
        internal void SetAuxiliaryToolsMargins()
        {
            if (chart.YAxes != null)
            {
                double leftMargin = 0;
                double rightMargin = 0;

                // Every Y axis must be a NumericAxis, because the foreach cast throws otherwise.
                // For example, two left axes of widths 40 and 30 and one right axis of width 50
                // give a margin of (70, 0, 50, 0).
                foreach (NumericAxis ytAxis in chart.YAxes)
                {
                    // Axes with any other alignment add to neither margin.
                    if (ytAxis.AxisAlignment == AxisAlignment.Left)
                        leftMargin += ytAxis.ActualWidth;

                    else if (ytAxis.AxisAlignment == AxisAlignment.Right)
                        rightMargin += ytAxis.ActualWidth;
                }

                Thickness margin = new Thickness(leftMargin, 0, rightMargin, 0);
                // Only the horizontal margins are set, so the slider spans exactly the plot area
                // between the axes.
                sliderSection.Margin = margin;
            }
        }
        #endregion


        #region IViewDockingParameters Implementation
        public void SetDefaultLayout()
        {
        }
        #endregion


        #region Trigger Delay slider handler methods

        /// <summary>
        /// The DataContext must be an OscilloscopeViewModel; otherwise the cast yields null and the
        /// call throws.
        /// </summary>
        private void FormattedSlider_DragStarted(object sender, RoutedEventArgs e)
        {
            ((this.ViewModelReference as OscilloscopeViewModel)).StartTrigDlyDragging();
        }


        private void FormattedSlider_DragCompleted(object sender, RoutedEventArgs e)
        {
            ((this.ViewModelReference as OscilloscopeViewModel)).StopTrigDlyDragging();
        }
        #endregion


        #region Chart handler methods

        private void chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Axis ActualWidth values can change with the chart size, so the margins are
            // recomputed on each resize.
            SetAuxiliaryToolsMargins();
        }
        #endregion



        #region Cursors related methods

        /// <summary>
        /// PreviewMouseDown tunnels, so this check runs before child elements of the cursor panel
        /// handle the click.
        /// </summary>
        private void cursorsPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((this.ViewModelReference as OscilloscopeViewModel)).CheckTriggeredValidActionMessage();
        }

        #endregion
    }
}
