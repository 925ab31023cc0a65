/*
 * Plots a rolling chart of two speed values, a current speed and a maximum speed. Callers push new
 * values through the OnUpdate methods, which only store them. A DispatcherTimer samples the stored
 * values once per tick and appends them to two FIFO series, scrolls the X axis by one point, and
 * rescales the Y axis from the maximum speed. Start must be called before any plotting because it
 * creates the series and starts the timer. Start also clears earlier points.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Threading;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common
{
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
    [CLSCompliant(false)]
    public partial class TCP_Speed_Chart
    {
        /// <summary>
        /// Timer interval, so one point is added per second.
        /// </summary>
        const int UpdateRateInMilliSeconds = 1000;
        /// <summary>
        /// FIFO capacity of each series. After 600 samples, which is ten minutes at one per second,
        /// the oldest point is dropped for each new one.
        /// </summary>
        const int MaxPoints = 600;
        /// <summary>
        /// Step used to round the Y axis top, as in RoundUp.
        /// </summary>
        const int ValueToRoundUp_Base = 1000;

        DispatcherTimer _timer;
        /// <summary>
        /// X value for the next sample. Start sets it to MaxPoints, and each tick adds one.
        /// </summary>
        int _currentXPoint;

        public TCP_Speed_Chart()
        {
            InitializeComponent();
            InitProperties();
        }

        public uint CurrentSpeed { get; set; }

        public uint MaxSpeed { get; set; }

        XyDataSeries<int, uint> CurrentSpeedSeries
        {
            get
            {
                return (XyDataSeries<int, uint>) Current_SpeedSeries.DataSeries;
            }
            set
            {
                Current_SpeedSeries.DataSeries = value;
            }
        }

        XyDataSeries<int, uint> MaxSpeedSeries
        {
            get
            {
                return (XyDataSeries<int, uint>) Max_SpeedSeries.DataSeries;
            }
            set
            {
                Max_SpeedSeries.DataSeries = value;
            }
        }

        /// <summary>
        /// Starts plotting the speed values
        /// </summary>
        public void Start()
        {
            // Replacing the series on every Start discards any points from an earlier run.
            CurrentSpeedSeries = new XyDataSeries<int, uint>();
            MaxSpeedSeries = new XyDataSeries<int, uint>();
            _currentXPoint = MaxPoints;
            CurrentSpeedSeries.FifoCapacity = MaxPoints;
            MaxSpeedSeries.FifoCapacity = MaxPoints;
            _timer.Start();
        }

        /// <summary>
        /// Stops plotting the speed values
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Only stores the value. If it is updated several times between ticks, only the last value
        /// is plotted.
        /// </summary>
        public void OnUpdate_CurrentSpeed(uint value)
        {
            CurrentSpeed = value;
        }

        public void OnUpdate_MaxSpeed(uint value)
        {
            MaxSpeed = value;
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

        void Timer_Tick(object sender, EventArgs e)
        {
            Update_Series(CurrentSpeedSeries, CurrentSpeed);
            Update_Series(MaxSpeedSeries, MaxSpeed);
            // The visible X window moves by 1 per tick, matching the X increment, so the view
            // scrolls one point at a time. The window width comes from the chart's markup.
            var minv = (double) mainChart.XAxis.VisibleRange.Min + 1;
            var maxv = (double) mainChart.XAxis.VisibleRange.Max + 1;
            mainChart.XAxis.VisibleRange = new DoubleRange(minv, maxv);

            // The Y scale follows MaxSpeed only. CurrentSpeed does not affect it.
            CheckRange(MaxSpeed);


            _currentXPoint++;
        }


        private void CheckRange(uint value)
        {
            var valueRounded = RoundUp(value);
            var newRange = new DoubleRange(0, valueRounded);
            // The range is reassigned only when it changes, so a steady MaxSpeed causes no axis
            // update.
            if (!mainChart.YAxis.VisibleRange.Equals(newRange))
            {
                ChangeYAxisScale(newRange);
            }
        }

        private void ChangeYAxisScale(DoubleRange newValue)
        {
            var maxpos = newValue.Max;
            mainChart.YAxis.VisibleRange = new DoubleRange(0, maxpos);
        }

        private double RoundUp(double toRound)
        {
            // Always moves strictly above the value. For example, 2500 gives 1000 − 500 + 2500 =
            // 3000, an exact 2000 gives 3000, and 0 gives 1000.
            return ValueToRoundUp_Base - (toRound % ValueToRoundUp_Base) + toRound;
        }

        /// <summary>
        /// Appends at the shared _currentXPoint, so both series get the same X for each tick.
        /// </summary>
        private void Update_Series(DataSeries<int, uint> series, uint yValue)
        {
            series.Append(_currentXPoint, yValue);
        }
    }
}
