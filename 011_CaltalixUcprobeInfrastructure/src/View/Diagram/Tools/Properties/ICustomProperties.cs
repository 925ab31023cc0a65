/*
 * Single-method contract for setting up a control's properties through InitProperties.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties
{
    public interface ICustomProperties
    {
        void InitProperties();
    }
}
