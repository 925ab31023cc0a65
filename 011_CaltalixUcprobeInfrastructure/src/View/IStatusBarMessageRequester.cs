/*
 * Lets a component post status-bar text at a given position, along with a status flag.
 */
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Infrastructure.View
{
    public interface IStatusBarMessageRequester 
    {
        void SetStatusBarMessage(AppSettings.MessagePosition position, string message, bool status);
    }
}
