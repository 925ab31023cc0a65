using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.Model
{
    /// <summary>
    /// This class represents CommandTriggerModel, which is a diagram component that could be dropped onto the canvas
    /// </summary>
    public class CommandTriggerModel : CustomControl
    {
        /// <summary>
        /// Returns the prefix that identifies this type of control.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "CommandTrigger";
        }
    }
}
