// Stand-in for SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries.
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Numerics;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }

        Color Stroke { get; set; }

        int StrokeThickness { get; set; }

        bool AntiAliasing { get; set; }

        ResamplingMode ResamplingMode { get; set; }

        string XAxisId { get; set; }

        string YAxisId { get; set; }
    }
}
