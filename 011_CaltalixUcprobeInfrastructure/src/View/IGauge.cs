/*
 * Exposes, read-only, the WPF Control instance that draws a gauge.
 */
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View
{
    public interface IGauge
    {
        Control Gauge { get; }
    }
}
