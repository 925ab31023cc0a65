/*
 * Keeps one symbol's plotted points in an integer-X, double-Y data series and fills it from
 * incoming updates in one of three styles. Updates rely on Start having run: it resets the sample
 * index to XAxisOffset, clears the points, and then either sets up a scrolling FIFO with
 * relative-time labels (ScrollLeft) or pre-fills MaxNumSamples + 1 NaN slots that Sweep and Burst
 * overwrite by index. Each update's bytes are decoded by symbol data type and size, then passed
 * through the scaling factor and offset returned by GetScalingProperties. Symbol,
 * GetScalingProperties, MaxNumSamples, TypeOfUpdateStyle and, for ScrollLeft, SetVisibleRange must
 * be set before updates arrive.
 */
using System;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes.LabelProviders;
using SciChart.Charting.Visuals;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model.Common;
using static Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model.Common.SymbolSeries;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model.Common
{
    [CLSCompliant(false)]
    public class SymbolSeries : ISymbolSeries
    {
        /// <summary>
        /// Next X index to write; Sweep wraps it back to 0 at MaxNumSamples, while ScrollLeft keeps
        /// counting up.
        /// </summary>
        int currentSampleNumber = 0;
        IXyDataSeries<int, double> xyValues;
        public IXyDataSeries<int, double> XYValues { get { return xyValues; } }

        /// <summary>
        /// Called on every ScrollLeft update to move the visible X window.
        /// </summary>
        public  SetVisibleRangeDelegate SetVisibleRange { get; set; }
        public  SetXAxisTitleDelegate SetXAxisTitle { get; set; }

        public string SymbolId { get; set; }
        public ProbeSymbol Symbol { get; set; }
        public SciChartSurface MainChart { get; set; }


        /// <summary>
        /// Maximum number of samples.
        /// </summary>
        public int MaxNumSamples { get; set; }

        /// <summary>
        /// The type of update. E.g., sweeping. 
        /// </summary>
        public UpdateStyle TypeOfUpdateStyle { get; set; }

        /// <summary>
        /// Define an offset for the x-axis. 
        /// </summary>
        public int XAxisOffset { get; set; }

        /// <summary>
        /// Apply the erase trace mode (set the trace to nan)
        /// </summary>
        public bool EraseTrace { get; set; }
        /// <summary>
        /// Created only by Start in ScrollLeft mode; UpdateScrollingLeft sets its CurrentSample on
        /// every point, so ScrollLeft updates need Start first.
        /// </summary>
        private RelativeTimeLabelProvider _labelProvider;
        /// <summary>
        /// Provide scaling properties to the object.
        /// </summary>
        public GraphDefinitions.GetScaleProperties GetScalingProperties { get; set; }

        /// <summary>
        /// The symbol argument only supplies the series name and is not stored, so the Symbol
        /// property that GetYValue reads must be set separately.
        /// </summary>
        public SymbolSeries(ProbeSymbol symbol, SciChartSurface mainControl)
        {
            xyValues = new XyDataSeries<int, double>();
            // Sorted data is required, so appended X values must keep increasing.
            xyValues.AcceptsUnsortedData = false;
            MainChart = mainControl;
            SymbolId = String.Empty;
            string seriesName = string.Empty; 
            // A path of exactly "N/A" becomes "N_A"; any other path has its dots and brackets
            // replaced, e.g. "a.b[2]" becomes "a_b_2_".
            if (symbol.Path.Equals("N/A"))
            {
                seriesName = symbol.Path.Replace("/", "_");
            }
            else
            {
                seriesName = GetValidSeriesName(symbol.Path);
            }
            xyValues.SeriesName = seriesName;
        }

        private string GetValidSeriesName(string path)
        {
            return path.Replace(".", "_").Replace("[", "_").Replace("]", "_");
        }

        public void Start(int samplingUpdateRate)
        {
            currentSampleNumber = XAxisOffset;  
            xyValues.Clear();
            if (TypeOfUpdateStyle == UpdateStyle.ScrollLeft)
            {
                _labelProvider = new RelativeTimeLabelProvider();
                MainChart.XAxis.LabelProvider = _labelProvider;
                // The FIFO holds at most MaxNumSamples + 1 points and drops the oldest on each
                // further append.
                xyValues.FifoCapacity = MaxNumSamples + 1;
            }
            else
            {
                xyValues.FifoCapacity = MaxNumSamples + 1;
                // Pre-filling gives Sweep and Burst a slot at every X from 0 to MaxNumSamples to
                // overwrite; NaN marks a slot that has no value yet.
                InitXyCollection();
                MainChart.XAxis.LabelProvider = new SciChart.Charting.Visuals.Axes.LabelProviders.NumericLabelProvider();
            }
            MainChart.InvalidateElement();
        }
        public void Stop()
        {
        }

        public void SetUpdateAllowed(bool value)
        {
            
        }

        public void OnUpdateReceived(ControlUpdate update)
        {
            // Any other style value is ignored.
            switch (TypeOfUpdateStyle)
            {
                case UpdateStyle.ScrollLeft:
                    UpdateScrollingLeft(GetYValue(update));
                    break;
                case UpdateStyle.Sweep:
                    UpdateSweeping(GetYValue(update));
                    break;
                case UpdateStyle.Burst:
                    UpdateBursting(GetYValues(update));
                    break;
            }

        }

        public void Update()
        {
        } 

        /// <summary>
        /// Just to increment the sample number if available.
        /// </summary>
        void IncCurrentSampleNumber()
        {
            currentSampleNumber++;
        }

        private void InitXyCollection()
        {
            using (MainChart.SuspendUpdates())
            {
                // Example: MaxNumSamples 200 appends 201 points, X 0 through 200.
                for (int i = 0; i < MaxNumSamples + 1; i++)
                {
                    int value = i;
                    XYValues.Append(value, double.NaN);
                }
            }
        }


        /// <summary>
        /// It gets the yvalue for the getting update.
        /// </summary>
        double GetYValue(ControlUpdate update)
        {
            return GetFormattedYValue(update.Value, Symbol.DataType, Symbol.SizeInBytes);
        }

        /// <summary>
        /// Create an array of points from the update received.
        /// </summary>
        double[] GetYValues(ControlUpdate update)
        {
            return CreateArrayYValues(update);
        }

        /// <summary>
        /// Convert the given byte array to an understandable yvalue.
        /// </summary>
        double GetFormattedYValue(byte[] data, string symbolDataType, int symbolSize)
        {
            double result;
            // If the decoded value's text does not parse, TryParse leaves result at 0 and the
            // scaling step is skipped, so 0 is returned.
            if (double.TryParse(
                Definitions.GetFormattedValue(symbolDataType, symbolSize, data, false).ToString(), out result))
            {
                result = ApplyScalePropertiesOperations(result);
            }
            return result;
        }

        /// <summary>
        /// Create an array of yvalues from the given update data.
        /// </summary>
        double[] CreateArrayYValues(ControlUpdate update)
        {
            // The buffer holds one slot per array element; each SizeInBytes-wide chunk of the
            // payload fills the next slot, e.g. 16 bytes of 4-byte values fill 4 slots.
            double[] tmp = new double[update.Symbol.GetArrayTotalLength()];
            int tmpCounter = 0;
            for (int i = 0; i < update.Value.Length; i += update.Symbol.SizeInBytes)
            {
                byte[] valueSizeArray = new byte[update.Symbol.SizeInBytes];
                Array.Copy(update.Value, i, valueSizeArray, 0, update.Symbol.SizeInBytes);
                double yValue = GetFormattedYValue(valueSizeArray, update.Symbol.DataType, update.Symbol.SizeInBytes);
                tmp[tmpCounter] = yValue;
                tmpCounter++;
            }
            double[] yvalues = new double[MaxNumSamples];
            // Only the first MaxNumSamples values are kept, so the array's total length must be at
            // least MaxNumSamples or Array.Copy throws.
            Array.Copy(tmp, 0, yvalues, 0, MaxNumSamples);
            return yvalues;
        }

        /// <summary>
        /// Apply the scale properties transformation.
        /// </summary>
        private double ApplyScalePropertiesOperations(double formattedValue)
        {
            double returnValue;
            // The delegate must be assigned, and a null result leaves the value unscaled. Example:
            // factor 2 and offset 1 turn 5 into 11.
            IScaleProperties properties = GetScalingProperties();
            if(properties != null)
            {
                returnValue = formattedValue * properties.ScalingFactor + properties.ScalingOffset;
            }
            else
            {
                returnValue = formattedValue;
            }
            return returnValue;
        }

        void SetSampleNumberOnSweepingMode()
        {
            IncCurrentSampleNumber();
            // Example with MaxNumSamples 200: after writing X 199 the index becomes 200 and wraps
            // to 0, and the whole trace is blanked first when EraseTrace is set.
            if (ReachedMaxAllowedSamples())
            {   
                currentSampleNumber = 0;
                if (EraseTrace)
                {
                    BlankSamples();
                }
            }
        }

        void BlankSamples()
        {
            // Writes all MaxNumSamples + 1 Y values directly, so the series must still hold the
            // slots pre-filled by Start.
            for (int i = 0; i < MaxNumSamples + 1; i++)
            {
                XYValues.YValues[i] = double.NaN;
            }
        }

        void UpdateScrollingLeft(double yPoint)
        {
            using (MainChart.SuspendUpdates())
            {
                XYValues.Append(currentSampleNumber, yPoint);
                _labelProvider.CurrentSample = currentSampleNumber;
                // Example: at sample 500 with MaxNumSamples 200, the view spans X 300 to 500 and
                // the label at 300 reads "200".
                SetVisibleRange(currentSampleNumber - MaxNumSamples, currentSampleNumber);
                IncCurrentSampleNumber();
            }
        }

        void UpdateSweeping(double yValue)
        {
            using (MainChart.SuspendUpdates())
            {
                // An index beyond the pre-filled slots, which is possible when XAxisOffset is
                // large, writes nothing but still advances and wraps.
                if (currentSampleNumber < XYValues.Count)
                {
                    XYValues.Update(currentSampleNumber, yValue);
                }
                SetSampleNumberOnSweepingMode();
            }
        }

        void UpdateBursting(double[] yValues)
        {
            // Applied only when the array fills every slot but the last, i.e. its length is
            // MaxNumSamples as it was at Start; any other length is dropped, and the final slot
            // stays NaN.
            if (yValues.Length + 1 == xyValues.Count)
            {
                using (MainChart.SuspendUpdates())
                {
                    for (int i = 0; i < yValues.Length; i++)
                    {
                        XYValues.Update(i, yValues[i]);
                    }
                }
            }
        }

        void SetSampleNumberOnBurst()
        {
            // Same wrap as the Sweep index, but without blanking.
            IncCurrentSampleNumber();
            if (ReachedMaxAllowedSamples())
            {
                currentSampleNumber = 0;
            }
        }

        /// <summary>
        /// To verify whether it has reached the max allowed limit.
        /// </summary>
        bool ReachedMaxAllowedSamples()
        {
            return currentSampleNumber >= MaxNumSamples;
        }
    }
}
