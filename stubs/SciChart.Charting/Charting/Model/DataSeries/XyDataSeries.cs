// Stand-in for SciChart.Charting.Model.DataSeries.XyDataSeries<TX, TY>.
using System;

namespace SciChart.Charting.Model.DataSeries
{
    /// <summary>
    /// A series of X, Y points.
    /// </summary>
    public class XyDataSeries<TX, TY> : DataSeries<TX, TY>, IXyDataSeries<TX, TY>
        where TX : IComparable
        where TY : IComparable
    {
    }
}
