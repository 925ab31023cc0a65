// Stand-in for SciChart.Drawing.HighSpeedRasterizer.HighSpeedRenderSurface.
using SciChart.Drawing.Common;

namespace SciChart.Drawing.HighSpeedRasterizer
{
    public class HighSpeedRenderSurface : RenderSurfaceBase
    {
    }
}
