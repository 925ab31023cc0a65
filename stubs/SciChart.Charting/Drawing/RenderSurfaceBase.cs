// Stand-in for SciChart.Drawing.Common.RenderSurfaceBase.
using System.Windows.Controls;

namespace SciChart.Drawing.Common
{
    /// <summary>
    /// An empty control in this stub, unlike SciChart's render surfaces, which draw the chart's
    /// series.
    /// </summary>
    public abstract class RenderSurfaceBase : ContentControl, IRenderSurface
    {
    }
}
