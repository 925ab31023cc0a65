using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Screens
{
    /// <summary>
    /// A row of the µC/OS-II queue table: the queue's event control block bytes read from the
    /// target, shown as text.
    /// </summary>
    public class Os2KernelQueueTests
    {
        [Fact]
        public void AWaitListPointerInUpperMemoryShowsAsAnAddress()
        {
            // A target whose RAM lies at 0xA0000000, as on a PIC32.
            var row = new OS2_KA_Queues_Row(4) { OSEventPtrType = "void *", OSEventPtrSize = 4 };
            row.OSEventPtr = new byte[] { 0x00, 0x10, 0x00, 0xA0 };

            Assert.Equal("0xA0001000", row.OSEventPtrFormattedValue);
        }
    }
}
