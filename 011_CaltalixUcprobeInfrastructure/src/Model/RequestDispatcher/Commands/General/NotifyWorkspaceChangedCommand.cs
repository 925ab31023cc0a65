/*
 * Marker command whose type alone signals that the workspace changed; it carries only the invoker
 * id.
 */
using System;
namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General
{
    public class NotifyWorkspaceChangedCommand : DispatcherCommand
    {
        public NotifyWorkspaceChangedCommand(String invokerId) : base(invokerId) { }
    }
}
