/*
 * Settings request message: Action selects request, save or load, and the two settings objects
 * carry the data an action may need.
 */
using System;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Settings
{
    public class SettingsRequestCommand : DispatcherCommand
    {
        public enum CommandAction
        {
            RequestToSettings = 0,
            SaveSettings = 1,
            LoadSettings = 2
        }

        public SettingsRequestCommand(String invokerId)
            : base(invokerId)
        {
        }

        /// <summary>
        /// Left unset, Action is 0, which is RequestToSettings.
        /// </summary>
        public CommandAction Action { get; set; }

        public CommunicationSettings CommunicationSettings { get; set; }
        public GeneralSettings GeneralSettings { get; set; }
    }
}
