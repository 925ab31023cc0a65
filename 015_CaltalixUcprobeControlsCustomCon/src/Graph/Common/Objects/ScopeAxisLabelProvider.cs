/*
 * Converts a sample index into a time label: the index is divided by SelectedFrequency, multiplied
 * by ClkDiv, and scaled to microseconds, milliseconds or seconds according to TimeScale. Coarser
 * units get more decimals so that small times stay visible. A non-positive frequency, or a value
 * whose text does not parse as a double, gives an empty label.
 */
using System;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using SciChart.Charting.Visuals.Axes.LabelProviders;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    [CLSCompliant(false)]
    public class ScopeAxisLabelProvider : NumericLabelProvider
    {
        private const string FORMAT_uS = "N2";
        private const string FORMAT_mS = "N4";
        private const string FORMAT_S = "N6";
        /// <summary>
        /// Factors that turn index divided by frequency, which is seconds, into the chosen unit.
        /// </summary>
        private const uint MicrosecondMultiplier = (1000 * 1000);
        private const uint MillisecondMultiplier = 1000;
        private const uint SecondMultiplier = 1;

        public int SelectedFrequency { get; set; }
        public TimeScale TimeScale { get; internal set; }
        public ushort ClkDiv { get; internal set; }

        public override string FormatCursorLabel(IComparable dataValue)
        {
            return ReturnAxisFormattedValue(dataValue);
        }

        public override string FormatLabel(IComparable dataValue)
        {
            return ReturnAxisFormattedValue(dataValue);
        }

        /// <summary>
        /// Return the formatted value of the given dataValue
        /// </summary>
        private string ReturnAxisFormattedValue(IComparable dataValue)
        {
            double axisValue;
            // Parsing the text form accepts any numeric IComparable; a null dataValue throws here.
            if (double.TryParse(dataValue.ToString(), out axisValue))
            {
                double result_us = axisValue;
                double freqValue = SelectedFrequency;
                if (freqValue > 0)
                {
                    // This microsecond result and unit stand whenever TimeScale matches none of
                    // the three cases below.
                    double value = result_us / (freqValue) * (MicrosecondMultiplier) * ClkDiv;
                    string timeString = "µs";
                    string format = FORMAT_uS;
                    switch (TimeScale)
                    {
                        case TimeScale.us:
                            timeString = "µs";
                            // Example: index 100, SelectedFrequency 1,000,000 and ClkDiv 1 give
                            // "100.00  µs"; in ms mode the same point shows "0.1000  ms". A ClkDiv
                            // of 0 makes every label zero.
                            value = axisValue / (freqValue) * (MicrosecondMultiplier) * ClkDiv;
                            format = FORMAT_uS;
                            break;
                        case TimeScale.ms:
                            timeString = "ms";
                            value = axisValue / (freqValue) * (MillisecondMultiplier) * ClkDiv;
                            format = FORMAT_mS;
                            break;
                        case TimeScale.s:
                            timeString = "s";
                            value = axisValue / (freqValue) * (SecondMultiplier) * ClkDiv;
                            format = FORMAT_S;
                            break;
                    }
                    // The number and unit are joined by two spaces.
                    return value.ToString(format) + "  " + timeString;
                }
            }
            return string.Empty;
        }
    }
}
