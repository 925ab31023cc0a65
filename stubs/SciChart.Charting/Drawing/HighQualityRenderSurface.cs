// Stand-in for SciChart.Drawing.HighQualityRasterizer.HighQualityRenderSurface.
using SciChart.Drawing.Common;

namespace SciChart.Drawing.HighQualityRasterizer
{
    public class HighQualityRenderSurface : RenderSurfaceBase
    {
    }
}
