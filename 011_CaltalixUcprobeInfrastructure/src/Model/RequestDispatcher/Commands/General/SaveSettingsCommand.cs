/*
 * Marker command asking for the settings to be saved; it carries only the invoker id.
 */
using System;
namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General
{
    public class SaveSettingsCommand : DispatcherCommand
    {
        public SaveSettingsCommand(String invokerId) : base(invokerId) { }
    }
}
