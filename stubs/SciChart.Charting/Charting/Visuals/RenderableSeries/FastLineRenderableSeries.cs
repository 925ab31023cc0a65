// Stand-in for SciChart.Charting.Visuals.RenderableSeries.FastLineRenderableSeries.
namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class FastLineRenderableSeries : BaseRenderableSeries
    {
    }
}
