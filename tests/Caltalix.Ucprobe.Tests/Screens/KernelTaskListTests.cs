using System.Linq;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Xunit;
using SymbolType = Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions.SymbolType;

namespace Caltalix.Ucprobe.Tests.Screens
{
    /// <summary>
    /// The task list walks the kernel's linked list of task control blocks: each block read from the
    /// target is split into its members by their offsets from the idle task's block.
    /// </summary>
    public class KernelTaskListTests
    {
        static ProbeSymbol Field(int size, string address, string type)
        {
            return new ProbeSymbol(size, address, type, SymbolType.TargetSymbol);
        }

        [Fact]
        public void TaskBlockSplitsIntoMembersByOffset()
        {
            var list = new GenericTargetLinkedList(null) { BaseSymbol = Field(64, "20000100", "os_tcb") };
            list.AddSymbol(Field(4, "20000100", "char *"), "NamePtr");
            list.AddSymbol(Field(1, "20000108", "unsigned char"), "Prio");
            list.AddSymbol(Field(4, "2000010C", "os_tcb *"), "DbgNextPtr");
            // The stack size lies past the 16 bytes read, so it is left out.
            list.AddSymbol(Field(4, "20000128", "unsigned int"), "StkSize");

            list.CurrentStructureElement = new byte[] { 0x00, 0x30, 0x00, 0x20, 0, 0, 0, 0, 7, 0, 0, 0, 0x40, 0x02, 0x00, 0x20 };
            var members = list.GetStructureValues().ToDictionary(m => m.Name, m => m.Value);

            Assert.Equal(new[] { "NamePtr", "Prio", "DbgNextPtr" }, members.Keys.ToArray());
            Assert.Equal(new byte[] { 0x00, 0x30, 0x00, 0x20 }, members["NamePtr"]);
            Assert.Equal(new byte[] { 7 }, members["Prio"]);
            Assert.Equal(0x20000240u, System.BitConverter.ToUInt32(members["DbgNextPtr"], 0));
        }
    }
}
