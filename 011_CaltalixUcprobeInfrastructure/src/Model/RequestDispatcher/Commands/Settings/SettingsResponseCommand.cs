/*
 * Reply to a settings request, carrying the communication and general settings back to the
 * invoker; unlike the request, it has no action field.
 */
using System;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Settings
{
    public class SettingsResponseCommand: DispatcherCommand
    {
        public SettingsResponseCommand(String invokerId)
            : base(invokerId)
        {
        }

        public CommunicationSettings CommunicationSettings { get; set; }
        public GeneralSettings GeneralSettings { get; set; }
    }
}
