// Stand-in for SciChart.Drawing.DirectX.Context.D3D10.Direct3D10RenderSurface.
using System;
using SciChart.Drawing.Common;

namespace SciChart.Drawing.DirectX.Context.D3D10
{
    public class Direct3D10RenderSurface : RenderSurfaceBase
    {
        public static bool UseAlternativeFillSource { get; set; }

        /// <summary>
        /// This stub never raises either event.
        /// </summary>
        public event EventHandler<DXErrorEventArgs> InitializationFailed;

        public event EventHandler<DXErrorEventArgs> RenderingFailed;
    }
}
