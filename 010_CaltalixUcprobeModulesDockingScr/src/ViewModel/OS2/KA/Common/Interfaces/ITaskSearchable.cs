/*
 * Contract for rows that carry a task address to match and a task-waiting text.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces
{
    public interface ITaskSearchable
    {
        string TaskWaitingValue { get; set; }
        long TaskMemoryAddressToLook { get; set; }
    }
}
