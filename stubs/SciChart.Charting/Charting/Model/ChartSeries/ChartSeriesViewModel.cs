// Stand-in for SciChart.Charting.Model.ChartSeries.ChartSeriesViewModel.
using System.ComponentModel;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;

namespace SciChart.Charting.Model.ChartSeries
{
    public class ChartSeriesViewModel : IChartSeriesViewModel, INotifyPropertyChanged
    {
        private IDataSeries dataSeries;
        private IRenderableSeries renderSeries;

        public ChartSeriesViewModel(IDataSeries dataSeries, IRenderableSeries renderSeries)
        {
            this.dataSeries = dataSeries;
            this.renderSeries = renderSeries;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IDataSeries DataSeries
        {
            get { return dataSeries; }
            set
            {
                dataSeries = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DataSeries)));
            }
        }

        public IRenderableSeries RenderSeries
        {
            get { return renderSeries; }
            set
            {
                renderSeries = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RenderSeries)));
            }
        }
    }
}
