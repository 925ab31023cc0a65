// Stand-in for SciChart.Charting.Model.ChartSeries.LineRenderableSeriesViewModel.
using System.ComponentModel;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;

namespace SciChart.Charting.Model.ChartSeries
{
    /// <summary>
    /// Describes a line series for the chart to build: its data, colour, Y axis and visibility.
    /// </summary>
    public class LineRenderableSeriesViewModel : IRenderableSeriesViewModel, INotifyPropertyChanged
    {
        private IDataSeries dataSeries;
        private Color stroke;
        private string yAxisId;
        private bool isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public IDataSeries DataSeries
        {
            get { return dataSeries; }
            set { dataSeries = value; OnPropertyChanged(nameof(DataSeries)); }
        }

        public Color Stroke
        {
            get { return stroke; }
            set { stroke = value; OnPropertyChanged(nameof(Stroke)); }
        }

        public string YAxisId
        {
            get { return yAxisId; }
            set { yAxisId = value; OnPropertyChanged(nameof(YAxisId)); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; OnPropertyChanged(nameof(IsVisible)); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
