/*
 * A static registry shared by every trigger panel: it holds the registered
 * ICommandTriggerProperties, plus task rows whose target could not yet be resolved. Removing a
 * control also strips the tasks of the remaining controls that point to it by reference, and
 * reports which controls were affected. Pending rows are resolved by matching their target
 * instance name against a registered control once that control is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.StaticControler
{
    public static class CommandTriggerControls
    {
        /// <summary>
        /// Since some TasksRowBase cannot find the ICommandTriggerProperties they reference before the controls are loaded, they are purposefully left unreferenced
        /// </summary>
        public static List<TaskRowBase> UnreferencedTaskRows = new List<TaskRowBase>();

        private static readonly List<ICommandTriggerProperties> controls = new List<ICommandTriggerProperties>();

        /// <summary>
        /// Empties the controls collection
        /// </summary>
        public static void ClearControls()
        {
            if (controls != null)
            {
                controls.Clear();
            }
        }

        /// <summary>
        /// Adds a control to a list.
        /// </summary>
        public static void AddControl(ICommandTriggerProperties controlToAdd)
        {
            controls.Add(controlToAdd);
        }

        /// <summary>
        /// The out list is always non-null. A control is added once per matching task, so a control
        /// with two tasks aimed at the removed one appears twice. On any exception the method
        /// returns false, and the list keeps whatever was gathered so far.
        /// </summary>
        public static bool RemoveControl(ICommandTriggerProperties controlToRemove, out List<ICommandTriggerProperties> controlsThatDependedOnThisControl)
        {
            controlsThatDependedOnThisControl = new List<ICommandTriggerProperties>();

            try
            {
                controls.Remove(controlToRemove);

                foreach (var item in controls)
                {
                    var listOfTaskRowsToRemove = new List<TaskRowBase>();

                    foreach (var tasksInTokenControl in item.TasksToExecute)
                    {
                        if (tasksInTokenControl.Control == controlToRemove)
                        {
                            controlsThatDependedOnThisControl.Add(item);
                            listOfTaskRowsToRemove.Add(tasksInTokenControl);
                        }
                    }

                    // Matching rows are removed only after the scan, because removing from
                    // TasksToExecute during its foreach would throw.
                    foreach (var taskRowToBeRemoved in listOfTaskRowsToRemove)
                    {
                        item.TasksToExecute.Remove(taskRowToBeRemoved);
                    }

                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the current array of Controls
        /// </summary>
        public static ICommandTriggerProperties[] GetControls()
        {
            // Returns a snapshot copy, so callers can enumerate it while controls are added or
            // removed.
            return controls.ToArray();
        }

        public static void AddUnreferencedTaskRowBase(TaskRowBase item)
        {
            UnreferencedTaskRows.Add(item);
        }

        /// <summary>
        /// Each pending row takes the first registered control whose ControlInstanceName equals its
        /// target name, and is then dropped from the pending list. Decrementing i keeps the next
        /// row from being skipped. For example, with pending rows [A, B], if A resolves, B moves to
        /// index 0, i returns to 0, and B is checked next.
        /// </summary>
        public static void CheckToSeeIfWeCanAddReferenceToUnreferencedRows()
        {
            for (int i = 0; i < UnreferencedTaskRows.Count; i++)
            {
                var control = controls.Where(x => x.ControlInstanceName == UnreferencedTaskRows[i].ControlToWhomWePointInstanceName).FirstOrDefault();
 
                if (control != null)
                {
                    UnreferencedTaskRows[i].Control = control;
                    UnreferencedTaskRows.Remove(UnreferencedTaskRows[i]);
                    i--;
                }
            }
        }


    }
}
