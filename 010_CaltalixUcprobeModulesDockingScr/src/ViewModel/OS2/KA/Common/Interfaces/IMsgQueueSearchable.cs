/*
 * Contract for rows that carry a queue address to match, plus an entry count, a size and
 * next-message text.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces
{
    public interface IMsgQueueSearchable
    {
        ulong EntriesFormattedValue { get; set; }
        ulong SizeFormattedValue { get; set; }
        string NextMsgFormattedValue { get; set; }
        uint QueueMemoryAddressToLook { get; set; }
    }
}
