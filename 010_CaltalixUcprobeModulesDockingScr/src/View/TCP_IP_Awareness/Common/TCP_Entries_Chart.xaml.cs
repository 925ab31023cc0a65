/*
 * Plots two readings, entries used and maximum entries used, against an integer X value that rises
 * by one every second, on a chart that scrolls. The On_..._Changed methods only store the values
 * callers push in, and each timer tick samples what is stored, appends one point to each series
 * and moves the X axis window one unit to the right. The timer runs only between Start and Stop.
 * Start also creates fresh series capped at 600 points and resets the X counter. A change to the
 * init value sets the Y axis to 0..value.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using SciChart.Data.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common
{
    [CLSCompliant(false)]
    public partial class TCP_Entries_Chart : UserControl
    {
        private const int UpdateRateInMilliSeconds = 1000;
        /// <summary>
        /// Sets both each series' FIFO capacity and the X value it starts from; at one point per
        /// 1000 ms tick, 600 points hold ten minutes of samples.
        /// </summary>
        private const int MaxPoints = 600;

        private DispatcherTimer _timer;
        /// <summary>
        /// X value of the next point to append; each tick uses it and then raises it by one.
        /// </summary>
        private int _currentXPoint;

        public TCP_Entries_Chart()
        {
            InitializeComponent();
            InitProperties();
        }

        public uint EntriesInit_Value { get; set; }
        public uint EntriesUsed_Value { get; set; }
        public uint EntriesAvail_Value { get; set; }
        public uint EntriesUsedMax_Value { get; set; }

        /// <summary>
        /// The getter casts, so the chart series must hold an XyDataSeries&lt;int, uint&gt;; Start
        /// assigns such a series before the timer ticks.
        /// </summary>
        private SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint> EntriesUsedSeries
        {
            get { return (SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint>)EntriesUsed_Series.DataSeries; }
            set { EntriesUsed_Series.DataSeries = value; }
        }

        private SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint> EntriesUsedMaxSeries
        {
            get { return (SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint>)EntriesUsedMax_Series.DataSeries; }
            set { EntriesUsedMax_Series.DataSeries = value; }
        }

        internal void Start()
        {
            EntriesUsedSeries = new SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint>();
            EntriesUsedMaxSeries = new SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint>();

            // X restarts at 600 on each Start, so the first point after a restart lands at X=600
            // and the next at 601.
            _currentXPoint = MaxPoints;
            // Once a series holds 600 points, each append drops the oldest one, so memory stays
            // bounded while the chart runs.
            EntriesUsedSeries.FifoCapacity = MaxPoints;
            EntriesUsedMaxSeries.FifoCapacity = MaxPoints;
            
            _timer.Start();
        }

        internal void Stop()
        {
            _timer.Stop();
        }

        internal void On_EntriesInit_Value_Changed(uint value)
        {
            // Only a new value rescales the Y axis and updates txtMax, so repeats cost nothing;
            // because the property starts at 0, a first value of 0 is ignored.
            if (EntriesInit_Value != value)
            {
                EntriesInit_Value = value;
                CheckRange(value);
                txtMax.Text = EntriesInit_Value.ToString();
            }
        }
        /// <summary>
        /// These setters only store the value, and the chart reads it on the next tick, so when
        /// several updates arrive between ticks only the last is plotted.
        /// </summary>
        internal void On_EntriesUsed_Value_Changed(uint value)
        {
            EntriesUsed_Value = value;
        }
        internal void On_EntriesAvail_Value_Changed(uint value)
        {
            EntriesAvail_Value = value;
        }
        internal void On_EntriesUsedMax_Value_Changed(uint value)
        {
            EntriesUsedMax_Value = value;
        }

        private void InitProperties()
        {
            InitTimer();
        }

        private void InitTimer()
        {
            _timer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 0, 0, UpdateRateInMilliSeconds)
            };

            _timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Update_Series(EntriesUsedSeries, EntriesUsed_Value);
            Update_Series(EntriesUsedMaxSeries, EntriesUsedMax_Value);

            // Moves the visible window one unit, the same step as the X counter, so the newest
            // point stays in view; for example, 0..600 becomes 1..601.
            double visibleRangeMin = (double)mainChart.XAxis.VisibleRange.Min + 1;
            double visibleRangeMax = (double)mainChart.XAxis.VisibleRange.Max + 1;
            mainChart.XAxis.VisibleRange = new DoubleRange(visibleRangeMin, visibleRangeMax);
            // The counter is raised after appending, so the next tick plots at the next X.
            _currentXPoint++;
        }

        private void CheckRange(uint value)
        {
            // For example, an init value of 50 gives 0..50, and the axis is reassigned only when
            // its current range differs.
            var newRange = new DoubleRange(0, value);
            if (!mainChart.YAxis.VisibleRange.Equals(newRange))
            {
                ChangeYAxisScale(newRange);
            }
        }

        private void ChangeYAxisScale(DoubleRange newValue)
        {
            // Only Max is taken from the new range; the minimum stays at 0.
            double maxValue = newValue.Max;
            mainChart.YAxis.VisibleRange = new DoubleRange(0, maxValue);
        }

        private void Update_Series(SciChart.Charting.Model.DataSeries.XyDataSeries<int, uint> series, uint yValue)
        {
            series.Append(_currentXPoint, yValue);
        }
    }
}
