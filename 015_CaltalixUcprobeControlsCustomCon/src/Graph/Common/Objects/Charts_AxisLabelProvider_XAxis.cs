/*
 * Turns an X-axis value into an elapsed-time label for both tick labels and the cursor. The value
 * is multiplied by SelectedFrequency and divided by 1000, then shown in seconds, minutes or hours
 * with two decimals. When SelectedFrequency is 0, every label is empty.
 */
using System;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    [CLSCompliant(false)]
    public class Charts_AxisLabelProvider_XAxis : SciChart.Charting.Visuals.Axes.LabelProviders.NumericLabelProvider
    {
        private const string FORMAT_S = "N2";
        
        private int selectedFrequency;
        public int SelectedFrequency
        {
            get { return selectedFrequency; }
            set { selectedFrequency = value; }
        }

        public TimeScale TimeScale { get; internal set; }

        public override string FormatCursorLabel(IComparable dataValue)
        {
            return ReturnAxisFormattedValue(dataValue);
        }

        public override string FormatLabel(IComparable dataValue)
        {
            return ReturnAxisFormattedValue(dataValue);
        }

        private string ReturnAxisFormattedValue(IComparable dataValue)
        {
            // The unboxing cast needs dataValue to hold a double; any other boxed type throws
            // InvalidCastException.
            double axisValue = (double)dataValue;
            if (SelectedFrequency != 0)
            {
                // Example: an axis value of 3000 with SelectedFrequency 50 gives 150, which falls
                // in the minute band and prints "2.50 min".
                double value = axisValue * SelectedFrequency / 1000;
                string format = FORMAT_S;
                if (value > 0 && value < 60)
                {
                    return value.ToString(format) + " s";
                }
                if (value >= 60 && value < 3600)
                {
                    double min = value / 60;
                    return min.ToString(format) + " min";
                }
                if (value >= 3600)
                {
                    double hours = value / 3600;
                    return hours.ToString(format) + " hr";
                }
                // Reached only for zero or negative results, which get a " sec" suffix instead of
                // " s".
                return value.ToString(format) + " sec";
            }
            return string.Empty;
        }

    }
}
