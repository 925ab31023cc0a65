/*
 * Trigger control model whose only customization is the "Trigger" object prefix.
 */
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models
{
    public class TriggerModel : CustomControl
    {
        public override string GetObjectPrefix()
        {
            return "Trigger";
        }
    }
}
