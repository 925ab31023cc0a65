/*
 * Formats Y-axis values after parsing their string form as a double: tick labels show whole
 * numbers (N0) and the cursor shows two decimals (N2), while null or unparsable values give an
 * empty label.
 */
using System;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    [CLSCompliant(false)]
    public class Charts_AxisLabelProvider_YAxis : SciChart.Charting.Visuals.Axes.LabelProviders.NumericLabelProvider
    {
        public override string FormatCursorLabel(IComparable dataValue)
        {
            double value;
            if (dataValue != null && double.TryParse(dataValue.ToString(), out value))
            {
                return value.ToString("N2");
            }
            return string.Empty;
        }

        public override string FormatLabel(IComparable dataValue)
        {
            double value;
            if (dataValue != null && double.TryParse(dataValue.ToString(), out value))
            {
                return value.ToString("N0");
            }
            return string.Empty;
        }
    }
}
