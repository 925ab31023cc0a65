// Stand-in for SciChart.Charting.Visuals.Axes.LabelProviders.ILabelProvider.
using System;

namespace SciChart.Charting.Visuals.Axes.LabelProviders
{
    /// <summary>
    /// Turns axis values into tick and cursor label text.
    /// </summary>
    public interface ILabelProvider
    {
        string FormatLabel(IComparable dataValue);

        string FormatCursorLabel(IComparable dataValue);
    }
}
