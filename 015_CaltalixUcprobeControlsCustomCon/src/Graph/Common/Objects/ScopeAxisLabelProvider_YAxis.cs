/*
 * Formats Y-axis values for a SciChart numeric axis: cursor readouts get two decimals and tick
 * labels none, both with group separators. Values are parsed from their string form in the current
 * culture, and null or unparsable input gives an empty label. Example in an en-US culture:
 * 1234.567 shows "1,234.57" at the cursor and "1,235" on the axis.
 */
using System;
using SciChart.Charting.Visuals.Axes.LabelProviders;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects {
    [System.CLSCompliant(false)]
    public class ScopeAxisLabelProvider_YAxis: NumericLabelProvider {

        public override string FormatCursorLabel(IComparable dataValue) {
            double value;
            if (dataValue!=null && Double.TryParse(dataValue.ToString(), out value)) {
                return value.ToString("N2");
            } else {
                return string.Empty;
            }
        }

        public override string FormatLabel(IComparable dataValue) {
            double value;
            if (dataValue != null && Double.TryParse(dataValue.ToString(), out value))
            {
                return value.ToString("N0");
            }
            return string.Empty;
        }
    }
}
