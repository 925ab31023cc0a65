using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Xunit;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;

namespace Caltalix.Ucprobe.Tests.Common
{
    /// <summary>
    /// A chip file picked in the symbol browser (or dropped on it) is typed by its extension, as
    /// SymbolBrowserSystem.Check_FileType does after the ELF, CDF, CSF and MQTT lists: the SDF_File
    /// list, then the DDF_File list. That type chooses the parser.
    /// </summary>
    public class ChipFileTypeTests
    {
        static FileType TypeOf(string extension)
        {
            return new[] { FileType.SDF_File, FileType.DDF_File }.Single(t => GetFileExtensions(t).Contains(extension));
        }

        [Fact]
        public void ChipRegisterFileIsTypedByItsExtensionForItsParser()
        {
            string svd = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".svd");
            File.WriteAllText(svd, "<?xml version=\"1.0\"?>\r\n<device><name>DEMO</name><peripherals><peripheral>" +
                "<name>GPIOA</name><baseAddress>0x40020000</baseAddress><registers><register>" +
                "<name>ODR</name><addressOffset>0x14</addressOffset><size>32</size>" +
                "</register></registers></peripheral></peripherals></device>\r\n");
            bool parsed;
            Dictionary<string, ProbeSymbol> all;
            Dictionary<string, NodeContent> unparsed;

            new SymbolFiles_Dispatcher().SetSymbolFileRoot(TypeOf("svd"), svd, out parsed, out all, out unparsed);

            Assert.True(parsed);
            Assert.True(all.ContainsKey("DEMO.GPIOA.ODR"));
            Assert.Equal(FileType.SFR_File, TypeOf("sfr"));
        }
    }
}
