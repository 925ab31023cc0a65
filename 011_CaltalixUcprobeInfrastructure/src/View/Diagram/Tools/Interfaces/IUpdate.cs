/*
 * Receives ControlUpdate pushes and exposes a settable UpdateWhenVisible switch.
 */
using Caltalix.Ucprobe.Infrastructure.Model.Common;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces
{
    public interface IUpdate
    {
        void Update(ControlUpdate update);
        bool UpdateWhenVisible { get; set; }
    }
}
