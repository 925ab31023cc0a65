namespace Caltalix.Ucprobe.Infrastructure.View.Extensions
{
    using System;
    using System.Windows;

    using SciChart.Charting.Visuals;
    using SciChart.Drawing.DirectX.Context.D3D10;
    using SciChart.Drawing.HighQualityRasterizer;
    using SciChart.Drawing.HighSpeedRasterizer;
    using SciChart.Drawing.XamlRasterizer;

    /// <summary>
    /// Defines the <see cref="DirectXHelper" />.
    /// </summary>
    [System.CLSCompliant(false)]
    public class DirectXHelper
    {
        /// <summary>
        /// Defines the TryApplyDirectXRendererProperty.
        /// </summary>
        public static readonly DependencyProperty TryApplyDirectXRendererProperty
            = DependencyProperty.RegisterAttached("TryApplyDirectXRenderer", typeof(bool), typeof(DirectXHelper), new PropertyMetadata(false, OnTryApplyDirectXRendererChanged));

        /// <summary>
        /// The SetTryApplyDirectXRenderer.
        /// </summary>
        /// <param name="element">The <see cref="SciChartSurface"/>.</param>
        /// <param name="value">The <see cref="bool"/>.</param>
        public static void SetTryApplyDirectXRenderer(SciChartSurface element, bool value)
        {
            element.SetValue(TryApplyDirectXRendererProperty, value);
        }

        /// <summary>
        /// The GetTryApplyDirectXRenderer.
        /// </summary>
        /// <param name="element">The <see cref="SciChartSurface"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool GetTryApplyDirectXRenderer(SciChartSurface element)
        {
            return (bool)element.GetValue(TryApplyDirectXRendererProperty);
        }

        /// <summary>
        /// The OnTryApplyDirectXRendererChanged.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/>.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/>.</param>
        private static void OnTryApplyDirectXRendererChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = d as SciChartSurface;
            var newValue = (bool)e.NewValue;

            // Any value other than true, or a target that is not a chart surface, takes the
            // software path.
            if (surface != null && newValue)
            {
                // The Direct3D surface is only tried when the machine reports DirectX 10 support.
                if (Direct3D10CompatibilityHelper.SupportsDirectX10)
                {
                    surface.RenderSurface = SetDirectX_Surface(surface);
                }
                else
                {
                    SetDefaultRenderSurface(surface);
                }
            }
            else
            {
                SetDefaultRenderSurface(surface);
            }
        }

        /// <summary>
        /// The SetHighSpeedRender_Surface.
        /// </summary>
        /// <returns>The <see cref="HighSpeedRenderSurface"/>.</returns>
        private static HighSpeedRenderSurface SetHighSpeedRender_Surface()
        {
            return new HighSpeedRenderSurface();
        }

        /// <summary>
        /// The SetHighQualityRender_Surface.
        /// </summary>
        /// <returns>The <see cref="HighQualityRenderSurface"/>.</returns>
        private static HighQualityRenderSurface SetHighQualityRender_Surface()
        {
            return new HighQualityRenderSurface();
        }

        /// <summary>
        /// The SetXamlRender_Surface.
        /// </summary>
        /// <returns>The <see cref="XamlRenderSurface"/>.</returns>
        private static XamlRenderSurface SetXamlRender_Surface()
        {
            return new XamlRenderSurface();
        }

        /// <summary>
        /// The SetDirectX_Surface.
        /// </summary>
        /// <param name="scs">The <see cref="SciChartSurface"/>.</param>
        /// <returns>The <see cref="Direct3D10RenderSurface"/>.</returns>
        private static Direct3D10RenderSurface SetDirectX_Surface(SciChartSurface scs)
        {
            var dxSurface = new Direct3D10RenderSurface();

            // This is a static setting, so it applies to every Direct3D10 render surface in the
            // process, not just this one.
            Direct3D10RenderSurface.UseAlternativeFillSource = true;

            // If drawing fails after creation, the chart switches back to the high-speed software
            // surface instead of staying blank.
            dxSurface.RenderingFailed += delegate (object s, DXErrorEventArgs arg)
            {
                SetDefaultRenderSurface(scs);
            };

            // Initialization failure uses the same fallback, so a chart is never left holding a
            // surface that could not start.
            dxSurface.InitializationFailed += delegate (object s, DXErrorEventArgs arg)
            {
                SetDefaultRenderSurface(scs);
            };

            return dxSurface;
        }

        /// <summary>
        /// The SetDefaultRenderSurface.
        /// </summary>
        /// <param name="scs">The <see cref="SciChartSurface"/>.</param>
        private static void SetDefaultRenderSurface(SciChartSurface scs)
        {
            // The failure handlers keep a reference to the chart, so they skip charts that have
            // already been disposed.
            if (!scs.IsDisposed)
            {
                scs.RenderSurface = SetHighSpeedRender_Surface();
            }
        }
    }
}
