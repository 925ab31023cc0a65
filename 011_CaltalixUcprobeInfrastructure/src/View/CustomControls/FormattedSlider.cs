using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Slider used by the screens' auxiliary tools (the oscilloscope's trigger delay); the view
    /// handles its thumb's drag events.
    /// </summary>
    public class FormattedSlider : Slider
    {
    }
}
