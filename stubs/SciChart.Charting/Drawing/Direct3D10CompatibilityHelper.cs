// Stand-in for SciChart.Drawing.DirectX.Context.D3D10.Direct3D10CompatibilityHelper.
namespace SciChart.Drawing.DirectX.Context.D3D10
{
    public static class Direct3D10CompatibilityHelper
    {
        /// <summary>
        /// The stand-in has no DirectX renderer, so charts always take the software path.
        /// </summary>
        public static bool SupportsDirectX10
        {
            get { return false; }
        }
    }
}
