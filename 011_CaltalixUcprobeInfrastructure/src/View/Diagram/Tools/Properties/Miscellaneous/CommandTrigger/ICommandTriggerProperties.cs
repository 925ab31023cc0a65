/*
 * Contract for a command trigger: an instance name, event condition rows, an armed flag, and task
 * rows held as TaskRowBase so that different task kinds fit in one list.
 */
using System.Collections.Generic;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger
{
    public interface ICommandTriggerProperties
    {
        string ControlInstanceName { get; set; }
        List<EventRow> EventConditions { get; set; }
        List<TaskRowBase> TasksToExecute { get; set; }
        bool IsArmed { get; set; } 
    }
}
