// Stand-in for SciChart.Data.Model.IRange.
using System;

namespace SciChart.Data.Model
{
    /// <summary>
    /// A range with a minimum and a maximum, such as an axis' visible range.
    /// </summary>
    public interface IRange
    {
        IComparable Min { get; set; }

        IComparable Max { get; set; }

        DoubleRange AsDoubleRange();

        bool IsValueWithinRange(IComparable value);
    }
}
