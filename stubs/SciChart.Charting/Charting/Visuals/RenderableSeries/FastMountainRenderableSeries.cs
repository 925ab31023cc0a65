// Stand-in for SciChart.Charting.Visuals.RenderableSeries.FastMountainRenderableSeries.
using System.Windows.Media;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class FastMountainRenderableSeries : BaseRenderableSeries
    {
        public Brush Fill { get; set; }
    }
}
