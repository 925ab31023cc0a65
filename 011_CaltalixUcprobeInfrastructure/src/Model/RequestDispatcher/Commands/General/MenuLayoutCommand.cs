/*
 * Two menu layout messages that pair an object event with its target. MenuLayoutCommand targets a
 * diagram object, flagged as node or connector by two independent booleans.
 * MenuLayoutCommand_Screen targets a user screen together with its screen type.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General
{
    public class MenuLayoutCommand : DispatcherCommand
    {
        public MenuLayoutCommand(String invokerId) : base(invokerId) { }

        public DiagramObject CurrentObject { get; set; }
        public Definitions.ObjectEvent CurrentObjectEvent { get; set; }
        public Boolean IsNode { get; set; }
        public Boolean IsConnector { get; set; }
    }

    public class MenuLayoutCommand_Screen : DispatcherCommand
    {
        public MenuLayoutCommand_Screen(String invokerId) : base(invokerId) { }
        public Definitions.ScreenType ScreenT { get; set; }
        public Definitions.ObjectEvent CurrentObjectEvent { get; set; }
        public UserScreen CurrentObject { get; set; }
    }
}
