/*
 * Internal contract for controls that have a close hook and a value refresh.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools
{
    interface ICloseableControl
    {
        void OnClose();
        void Update_Values();
    }
}
