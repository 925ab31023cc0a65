// Stand-in for SciChart.Charting.Visuals.RenderableSeries.XyScatterRenderableSeries.
namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class XyScatterRenderableSeries : BaseRenderableSeries
    {
    }
}
