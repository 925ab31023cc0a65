/*
 * Contract for rows that carry an event address to match and a waiting-on text.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces
{
    public interface IEventSearchable
    {
        string WaitingOnValue { get; set; }
        uint EventMemoryAddressToLook { get; set; }
    }
}
