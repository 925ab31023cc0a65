// Stand-in for SciChart.Charting.Model.DataSeries.IDataSeries.
using System;
using System.Collections;

namespace SciChart.Charting.Model.DataSeries
{
    /// <summary>
    /// The points behind a renderable series.
    /// </summary>
    public interface IDataSeries
    {
        string SeriesName { get; set; }

        int Count { get; }

        /// <summary>
        /// When set, appending past this many points drops the oldest ones.
        /// </summary>
        int? FifoCapacity { get; set; }

        bool AcceptsUnsortedData { get; set; }

        IList XValues { get; }

        IList YValues { get; }

        void Clear();

        /// <summary>
        /// Groups changes until the returned scope is disposed.
        /// </summary>
        IDisposable SuspendUpdates();

        void InvalidateParentSurface(RangeMode rangeMode);
    }
}
