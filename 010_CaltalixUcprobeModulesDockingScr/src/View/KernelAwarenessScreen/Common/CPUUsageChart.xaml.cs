/*
 * Plots a rolling CPU usage trace and a peak trace on a chart, driven by a one-second
 * DispatcherTimer. Callers push the latest values through OnCpuUsageValueChanged and
 * OnPeakValueChanged, which only store them. Each timer tick samples whatever is stored, appends
 * one point to each series at the shared X counter, slides the visible X range by one and
 * refreshes the total-usage text. Start must run first because it creates both series and starts
 * the timer. Stop only halts the timer and leaves the plotted points in place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common
{
    public partial class CPUUsageChart : UserControl
    {
        #region Fields

        /// <summary>
        /// Tick interval; with MaxPoints at 60 the chart spans about one minute of samples.
        /// </summary>
        private const int UpdateRateInMilliSeconds = 1000;
        private const int MaxPoints = 60;

        private DispatcherTimer _timer;
        /// <summary>
        /// X value for the next appended point, shared by both series so the main and peak points
        /// of one tick line up.
        /// </summary>
        private int _currentXPoint;
        #endregion

        #region Constructors

        public CPUUsageChart()
        {
            InitializeComponent();

            InitProperties();

            mainChart.PreviewMouseRightButtonUp += chart_PreviewMouseRightButtonUp;
        }
        #endregion

        #region Properties
        public double CPUUsageValue { get; set; }
        public double PeakValue { get; set; }

        private XyDataSeries<int, double> MainDataSeries
        {
            get { return (XyDataSeries<int, double>) MainSeries.DataSeries; }
            set { MainSeries.DataSeries = value; }
        }
        private XyDataSeries<int, double> PeakDataSeries
        {
            get { return (XyDataSeries<int, double>) PeakSeries.DataSeries; }
            set { PeakSeries.DataSeries = value; }
        }

        #endregion

        #region Public Methods

        internal void Start()
        {
            // New series are built on every call, so calling Start again discards all earlier
            // points.
            MainDataSeries = new XyDataSeries<int, double>();
            PeakDataSeries = new XyDataSeries<int, double>();

            // X starts at 60 with range 0..60, so the first point lands at the right edge; after n
            // ticks the range is n..60+n and the newest point sits at 59+n.
            mainChart.XAxis.VisibleRange = new DoubleRange(0d, MaxPoints);
            _currentXPoint = MaxPoints;

            // The FIFO capacity drops the oldest point once 60 are held, matching the 60-unit
            // visible width.
            MainDataSeries.FifoCapacity = MaxPoints;
            PeakDataSeries.FifoCapacity = MaxPoints;

            _timer.Start();
        }

        internal void Stop()
        {
            _timer.Stop();
        }

        internal void OnCpuUsageValueChanged(double value)
        {
            // Only stored; it is drawn at the next tick, so if it is set several times between
            // ticks only the last value appears.
            CPUUsageValue = value;
        }

        internal void OnPeakValueChanged(double value)
        {
            PeakValue = value;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Setting Handled in the preview phase keeps the right-button release from reaching the
        /// chart.
        /// </summary>
        private void chart_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        
        private void InitProperties()
        {
            InitTimer();
        }

        private void InitTimer()
        {
            _timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, UpdateRateInMilliSeconds)};
            _timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            UpdateMainChart(CPUUsageValue);
            UpdatePeakValue(PeakValue);

            // N2 gives two decimals, e.g. 12.3456 shows as 12.35 in a culture that uses a period
            // separator.
            txtTotalCpuUsage.Text = "Total CPU Usage: " + CPUUsageValue.ToString("N2") + "%";

            // Incremented after both appends so the main and peak points of one tick share the
            // same X.
            _currentXPoint++;
        }

        private void UpdateMainChart(double yValue)
        {
            MainDataSeries.Append(_currentXPoint, yValue);
            // Moves both ends of the window by one unit per tick so the newest point stays at the
            // right edge.
            double min = ((double) mainChart.XAxis.VisibleRange.Min) + 1;
            double max = ((double) mainChart.XAxis.VisibleRange.Max) + 1;
            mainChart.XAxis.VisibleRange = new DoubleRange(min, max);
        }

        private void UpdatePeakValue(double peakValue)
        {
            PeakDataSeries.Append(_currentXPoint, peakValue);
        }

        #endregion
    }
}
