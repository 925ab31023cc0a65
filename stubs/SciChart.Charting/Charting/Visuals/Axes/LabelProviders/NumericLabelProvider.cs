// Stand-in for SciChart.Charting.Visuals.Axes.LabelProviders.NumericLabelProvider.
using System;
using System.Globalization;

namespace SciChart.Charting.Visuals.Axes.LabelProviders
{
    /// <summary>
    /// Formats numeric axis values with the current culture.
    /// </summary>
    public class NumericLabelProvider : ILabelProvider
    {
        public virtual string FormatLabel(IComparable dataValue)
        {
            var formattable = dataValue as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : Convert.ToString(dataValue, CultureInfo.CurrentCulture);
        }

        public virtual string FormatCursorLabel(IComparable dataValue)
        {
            // This stub reuses FormatLabel for cursor labels. SciChart formats them with the
            // axis's CursorTextFormatting.
            return FormatLabel(dataValue);
        }
    }
}
