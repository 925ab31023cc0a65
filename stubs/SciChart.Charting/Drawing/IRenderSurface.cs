// Stand-in for SciChart.Drawing.Common.IRenderSurface.
namespace SciChart.Drawing.Common
{
    /// <summary>
    /// What a chart surface draws onto.
    /// </summary>
    public interface IRenderSurface
    {
    }
}
