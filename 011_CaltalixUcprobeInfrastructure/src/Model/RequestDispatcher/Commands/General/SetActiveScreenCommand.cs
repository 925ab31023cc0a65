/*
 * Command naming the user control that should become the active screen, plus the invoker id.
 */
using System;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General
{
    public class SetActiveScreenCommand : DispatcherCommand
    {
        public SetActiveScreenCommand(String invokerId) : base(invokerId) { }
        public UserControl ScreenView { get;  set; }
    }
}
