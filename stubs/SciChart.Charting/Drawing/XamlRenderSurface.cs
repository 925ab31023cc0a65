// Stand-in for SciChart.Drawing.XamlRasterizer.XamlRenderSurface.
using SciChart.Drawing.Common;

namespace SciChart.Drawing.XamlRasterizer
{
    public class XamlRenderSurface : RenderSurfaceBase
    {
    }
}
