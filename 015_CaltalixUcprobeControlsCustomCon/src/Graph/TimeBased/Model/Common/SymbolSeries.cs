/*
 * Feeds one probe symbol's values into a SciChart XyDataSeries. OnUpdateReceived turns the raw
 * bytes into a scaled double and stores only the latest one. Update, called periodically, plots
 * that stored value. Start must run before Update, because it sets the FIFO capacity, the buffers
 * and the initial NaN points for the chosen style. In Sweep mode a moving index overwrites
 * existing points and wraps at MaxNumSamples. In ScrollLeft mode a y buffer is shifted, the new
 * value is put at its front, and the whole buffer is appended to the FIFO series.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using static Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects.GraphDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model.Common
{
    //=================================
    // Symbol Series
    //=================================
    [CLSCompliant(false)]
    public class SymbolSeries : ISymbolSeries
    {
        #region Delegates
        public delegate void SetVisibleRangeDelegate(double xMin, double xMax);
        public delegate void SetXAxisTitleDelegate(string title);
        #endregion

        #region Variables
        /// <summary>
        /// Index of the next point to overwrite in Sweep mode. Start resets it to XAxisOffset.
        /// </summary>
        private int currentSampleNumber;

        private IXyDataSeries<double, double> xyValues;

        private DateTime _currentTime;

        /// <summary>
        /// Scroll-mode arrays. xBuffer holds the fixed x positions 0..MaxNumSamples, and yBuffer
        /// holds the values with the newest at index 0. Only Start in scroll mode creates them.
        /// </summary>
        double[] xBuffer;
        double[] yBuffer;
        /// <summary>
        /// Latest scaled value. Updates arriving between two Update calls overwrite each other, so
        /// only the last one is drawn. Before any update it is 0, so Update plots 0.
        /// </summary>
        double lastReceivedValue;
        #endregion

        #region Constructor
        //------------------------
        // Constructor
        //------------------------
        public SymbolSeries(ProbeSymbol symbol, SciChartSurface mainControl)
        {
            xyValues = new XyDataSeries<double, double>();

            // Lets the series accept x values that restart at 0 with every append in scroll mode.
            XyValues.AcceptsUnsortedData = true;

            SymbolId = string.Empty;

            MainChart = mainControl;

            string seriesName = string.Empty;
            // A path of exactly "N/A" becomes "N_A". Any other path has '.', '[' and ']' turned
            // into '_', so "motor.speed[2]" becomes "motor_speed_2_", while '/' in other paths is
            // kept.
            if (symbol.Path.Equals("N/A"))
            {
                seriesName = symbol.Path.Replace("/", "_");
            }
            else
            {
                seriesName = GetValidSeriesName(symbol.Path);
            }

            XyValues.SeriesName = seriesName;
        }

        private string GetValidSeriesName(string path)
        {
            return path.Replace(".", "_").
                        Replace("[", "_").
                        Replace("]", "_");
        }

        #endregion

        #region Properties
        //--------------------------------
        // Properties
        //--------------------------------
        public SetVisibleRangeDelegate SetVisibleRange { get; set; }

        public SetXAxisTitleDelegate SetXAxisTitle { get; set; }

        public string SymbolId { get; set; }

        public ProbeSymbol Symbol { get; set; }

        public IDataSeries XyValues
        {
            get { return xyValues; }
        }
        public int MaxNumSamples { get; set; }

        public UpdateStyle TypeOfUpdateStyle { get; set; }

        public int XAxisOffset { get; set; }

        public bool EraseTrace { get; set; }

        public GetScaleProperties GetScalingProperties { get; set; }

        private int SamplingUpdateRate { get; set; }

        private SciChartSurface MainChart
        {
            get;
            set;
        }

        private double SamplingFrequencyInHz
        {
            get
            {
                return 1000 / SamplingUpdateRate;
            }
        }

        #endregion

        #region Public Methods
        //--------------------------------
        // Start
        //--------------------------------
        public void Start(int samplingUpdateRate)
        {
            currentSampleNumber = XAxisOffset;

            SamplingUpdateRate = samplingUpdateRate;

            _currentTime = DateTime.Now;

            xyValues.Clear();

            // The FIFO holds MaxNumSamples + 1 points, for example 101 for MaxNumSamples 100. In
            // scroll mode each update appends exactly that many, so the series then holds only the
            // latest snapshot.
            xyValues.FifoCapacity = MaxNumSamples + 1;

            if (TypeOfUpdateStyle == UpdateStyle.Sweep) 
            {
                // Sweep mode seeds the series itself with NaN points at x 0..MaxNumSamples, which
                // later updates overwrite in place.
                InitXyCollection_SweepingMode();
            }
            else
            {
                // Scroll mode only fills the buffers here. Nothing reaches the series until the
                // first Update.
                xBuffer = new double[MaxNumSamples + 1];
                yBuffer = new double[MaxNumSamples + 1];

                InitXyCollection_ScrollMode();
            }
        }

        //--------------------------------
        // Stop
        //--------------------------------
        public void Stop()
        {

        }

        //--------------------------------
        // UpdateIsAllowed
        //--------------------------------
        public void SetUpdateAllowed(bool value)
        {

        }

        //---------------------------
        // OnUpdateReceived
        //---------------------------
        public void OnUpdateReceived(ControlUpdate update)
        {
            //============================
            // Get yPoint value
            //============================
            double yValue = GetYValue(update);

            // The value is only stored here. Drawing happens in Update, so how often data arrives
            // is separate from how often the chart changes.
            lastReceivedValue = yValue;
        }

        //---------------------------
        // Update
        //---------------------------
        public void Update()
        {
            double yPoint = lastReceivedValue;

            Update(yPoint);
        }
        #endregion

        #region Private Methods
        //---------------------------
        // Update
        //---------------------------
        private void Update(double yPoint)
        {
            // Any style other than ScrollLeft and Sweep draws nothing.
            switch (TypeOfUpdateStyle)
            {
                case UpdateStyle.ScrollLeft:

                    UpdateScrollingLeft(yPoint);
                    break;

                case UpdateStyle.Sweep:

                    UpdateSweeping(yPoint);
                    break;

                default:
                    break;
            }
        }

        //--------------------------
        // GetYValue
        //--------------------------
        private double GetYValue(ControlUpdate update)
        {
            return GetFormattedYValue(update.Value, Symbol);
        }

        /// <summary>
        /// If the formatted value's text does not parse as a double under the current culture,
        /// TryParse leaves 0 and scaling is skipped, so 0 is plotted.
        /// </summary>
        private double GetFormattedYValue(byte[] data, ProbeSymbol symbol)
        {
            double doubledValue;
            object convertedObject = Infrastructure.Model.Definitions.GetFormattedValue(symbol.DataType, symbol.SizeInBytes, data, false);
            if (double.TryParse(convertedObject.ToString(), out doubledValue))
            {
                doubledValue = ApplyScalePropertiesOperations(doubledValue);
            }

            return doubledValue;
        }

        private double ApplyScalePropertiesOperations(double formattedValue)
        {
            double doubledFormattedValue;
            // This runs for every received update, and a null result leaves the value unscaled.
            // Example: factor 0.5, offset 10 and value 40 give 40 * 0.5 + 10 = 30.
            IScaleProperties scalingProperties = GetScalingProperties();
            if (scalingProperties != null)
            {
                doubledFormattedValue = formattedValue * scalingProperties.ScalingFactor + scalingProperties.ScalingOffset;
            }
            else
            {
                doubledFormattedValue = formattedValue;
            }

            return doubledFormattedValue;
        }

        //-------------------------------
        // InitXyCollection_SweepingMode
        //-------------------------------
        private void InitXyCollection_SweepingMode()
        {
            // SuspendUpdates batches the whole loop into one redraw, which happens when the
            // returned token is disposed.
            using (MainChart.SuspendUpdates())
            {
                for (int I = 0; I < MaxNumSamples + 1; I++)
                {
                    xyValues.Append(I, double.NaN);
                }
            }
        }

        //-------------------------------
        // InitXyCollection_ScrollMode
        //-------------------------------
        private void InitXyCollection_ScrollMode()
        {
            for (int I = 0; I < MaxNumSamples + 1; I++)
            {
                xBuffer[I] = I;
                yBuffer[I] = double.NaN;
            }
        }

        //--------------------------
        // BlankSamples
        //--------------------------
        private void BlankSamples()
        {
            // Sets every point back to NaN so the previous sweep disappears at once instead of
            // being overwritten one point at a time.
            using (MainChart.SuspendUpdates())
            {
                for (int I = 0; I < MaxNumSamples + 1; I++)
                {
                    xyValues.Update(I, double.NaN);
                }
            }
        }

        //------------------------------
        // UpdateScrollingLeft
        //------------------------------
        private void UpdateScrollingLeft(double yPoint)
        {
            try
            {
                using (MainChart.SuspendUpdates())
                {
                    // Shifts the older values one slot right, dropping the oldest, and puts the
                    // new value at index 0 (x = 0). With MaxNumSamples 3, [NaN,NaN,NaN,NaN]
                    // followed by 5 gives [5,NaN,NaN,NaN], and then 7 gives [7,5,NaN,NaN]. A new
                    // array is built each time, so the array already passed to Append is never
                    // modified afterwards.
                    double[] buffer = new double[yBuffer.Length];
                    Array.Copy(yBuffer, 0, buffer, 1, buffer.Length - 1);
                    buffer[0] = yPoint;
                    yBuffer = buffer;
                    // Appending all MaxNumSamples + 1 points into a FIFO of the same capacity
                    // pushes out the previous snapshot.
                    xyValues.Append(xBuffer, yBuffer);
                }
            }
            catch
            {
            }
        }

        //----------------------------------
        // SetSampleNumberOnScrollingMode
        //----------------------------------
        private void SetSampleNumberOnScrollingMode()
        {
            currentSampleNumber++;

            if (ReachedMaxAllowedSamples())
            {
                currentSampleNumber = 0;
            }
        }

        //------------------------------
        // UpdateSweeping
        //------------------------------
        private void UpdateSweeping(double yPoint)
        {
            // Overwrites the y value at index currentSampleNumber, which equals the x value set up
            // in InitXyCollection_SweepingMode.
            xyValues.Update(currentSampleNumber, yPoint);

            SetSampleNumberOnSweepingMode();
        }

        //----------------------------------
        // SetSampleNumberOnSweepingMode
        //----------------------------------
        private void SetSampleNumberOnSweepingMode()
        {
            currentSampleNumber++;

            // Wraps at MaxNumSamples, so writes cycle over indices 0..MaxNumSamples-1; with
            // MaxNumSamples 3 the order is 0, 1, 2, 0 and so on. The point at index MaxNumSamples
            // keeps its NaN.
            if (ReachedMaxAllowedSamples())
            {
                currentSampleNumber = 0;

                //====================
                // EraseTrace
                //====================
                if (EraseTrace)
                {
                    // With EraseTrace the whole trace is blanked at each wrap. Without it the new
                    // sweep overwrites the old one point by point, and old values stay visible
                    // ahead of the write index.
                    BlankSamples();
                }
            }
        }

        //----------------------------------
        // ReachedMaxAllowedSamples
        //----------------------------------
        private bool ReachedMaxAllowedSamples()
        {
            // Because the check is >=, an XAxisOffset at or above MaxNumSamples is reset to 0
            // after its first write.
            return currentSampleNumber >= MaxNumSamples;
        } 
        #endregion
    }
}
