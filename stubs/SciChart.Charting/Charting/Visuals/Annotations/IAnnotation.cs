// Stand-in for SciChart.Charting.Visuals.Annotations.IAnnotation.
using System;

namespace SciChart.Charting.Visuals.Annotations
{
    public interface IAnnotation
    {
        IComparable X1 { get; set; }

        IComparable Y1 { get; set; }

        bool IsHidden { get; set; }
    }
}
