/*
 * Status bar message: the text to show, a boolean status flag, and where the message should
 * appear, taken from the application settings' position enumeration.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;


namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar
{
    public class StatusBarRequestCommand: DispatcherCommand
    {
        public StatusBarRequestCommand(String invokerId) : base(invokerId)
		{
		}

        public string Message { get; set; }

        public bool Status { get; set;}

        public AppSettings.MessagePosition Position { get; set; }
    }
}
