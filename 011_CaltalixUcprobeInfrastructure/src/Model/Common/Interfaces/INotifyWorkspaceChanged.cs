/*
 * A single callback that signals the workspace has changed.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces
{
    public interface INotifyWorkspaceChanged
    {
        void NotifyWorkspaceChanged();
    }
}
