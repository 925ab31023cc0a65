// Stand-in for SciChart.Charting.Model.ChartSeries.IChartSeriesViewModel.
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;

namespace SciChart.Charting.Model.ChartSeries
{
    /// <summary>
    /// Pairs a data series with the renderable series that shows it.
    /// </summary>
    public interface IChartSeriesViewModel
    {
        IDataSeries DataSeries { get; set; }

        IRenderableSeries RenderSeries { get; set; }
    }
}
