// Stand-in for SciChart.Charting.Model.DataSeries.DataSeries<TX, TY>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SciChart.Charting.Model.DataSeries
{
    /// <summary>
    /// X and Y values held in two lists of equal length. With a FIFO capacity the oldest points
    /// are dropped as new ones arrive.
    /// </summary>
    public abstract class DataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> xValues = new List<TX>();
        private readonly List<TY> yValues = new List<TY>();
        private int? fifoCapacity;

        public string SeriesName { get; set; }

        public int Count
        {
            get { return xValues.Count; }
        }

        public int? FifoCapacity
        {
            get { return fifoCapacity; }
            set
            {
                fifoCapacity = value;
                TrimToCapacity();
            }
        }

        public bool AcceptsUnsortedData { get; set; }

        public IList<TX> XValues
        {
            get { return xValues; }
        }

        public IList<TY> YValues
        {
            get { return yValues; }
        }

        IList IDataSeries.XValues
        {
            get { return xValues; }
        }

        IList IDataSeries.YValues
        {
            get { return yValues; }
        }

        public void Append(TX x, TY y)
        {
            xValues.Add(x);
            yValues.Add(y);
            TrimToCapacity();
        }

        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            List<TX> xs = x.ToList();
            List<TY> ys = y.ToList();
            if (xs.Count != ys.Count)
                throw new InvalidOperationException("X and Y values must have the same count.");
            xValues.AddRange(xs);
            yValues.AddRange(ys);
            TrimToCapacity();
        }

        public void Update(TX x, TY y)
        {
            int index = xValues.IndexOf(x);
            if (index >= 0)
                yValues[index] = y;
        }

        public void Clear()
        {
            xValues.Clear();
            yValues.Clear();
        }

        /// <summary>
        /// Groups changes until the returned scope is disposed; the stand-in redraws nothing, so
        /// the scope only marks the batch.
        /// </summary>
        public IDisposable SuspendUpdates()
        {
            return new UpdateScope();
        }

        /// <summary>
        /// Asks the chart showing this series to redraw; the stand-in draws nothing.
        /// </summary>
        public void InvalidateParentSurface(RangeMode rangeMode)
        {
        }

        private sealed class UpdateScope : IDisposable
        {
            public void Dispose()
            {
            }
        }

        private void TrimToCapacity()
        {
            if (fifoCapacity.HasValue && xValues.Count > fifoCapacity.Value)
            {
                int excess = xValues.Count - fifoCapacity.Value;
                xValues.RemoveRange(0, excess);
                yValues.RemoveRange(0, excess);
            }
        }
    }
}
