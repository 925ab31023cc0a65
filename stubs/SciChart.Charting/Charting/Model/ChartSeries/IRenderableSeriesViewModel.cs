// Stand-in for SciChart.Charting.Model.ChartSeries.IRenderableSeriesViewModel.
using SciChart.Charting.Model.DataSeries;

namespace SciChart.Charting.Model.ChartSeries
{
    /// <summary>
    /// A view model from which the chart builds one renderable series.
    /// </summary>
    public interface IRenderableSeriesViewModel
    {
        IDataSeries DataSeries { get; set; }

        bool IsVisible { get; set; }
    }
}
