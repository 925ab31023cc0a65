// Stand-in for SciChart.Charting.Model.DataSeries.IXyDataSeries<TX, TY>.
using System;
using System.Collections.Generic;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IXyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        new IList<TX> XValues { get; }

        new IList<TY> YValues { get; }

        void Append(TX x, TY y);

        void Append(IEnumerable<TX> x, IEnumerable<TY> y);

        /// <summary>
        /// Sets the Y value of the point whose X value equals x; nothing changes if there is none.
        /// </summary>
        void Update(TX x, TY y);
    }
}
