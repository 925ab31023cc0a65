using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Syncfusion.Compression.Zip;
using Xunit;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;

namespace Caltalix.Ucprobe.Tests.App
{
    /// <summary>
    /// The CDF package that "Add CDF" opens at Util\CDF\CDF's.zip beside the ApplicationSystem
    /// assembly. SymbolBrowserSystem itself does not load under Mono (it builds WPF images), so the
    /// package is read here with the same zip reader and its .cdf handed to the CDF parser.
    /// </summary>
    public class CdfPackageTests
    {
        [Fact]
        public void PackageHoldsFoldersAheadOfASymbolListTheParserReads()
        {
            string package = Path.Combine(Path.GetDirectoryName(typeof(StartupArguments).Assembly.Location), @"Util\CDF\CDF's.zip");
            string cdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cdf");

            using (var archive = new ZipArchive())
            {
                archive.Open(package);

                // Get_TreeStructure_FromZipFile needs each folder's own entry before the entries inside it.
                Assert.Equal(new[] { "Examples/", "Examples/Demo/", "Examples/Demo/demo.cdf" }, archive.Items.Select(i => i.ItemName));

                using (var file = File.Create(cdf))
                    archive.Items[2].DataStream.CopyTo(file);
            }

            bool parsed;
            Dictionary<string, ProbeSymbol> all;
            Dictionary<string, NodeContent> unparsed;
            ProbeSymbol root = new SymbolFiles_Dispatcher().SetSymbolFileRoot(FileType.CDF_File, cdf, out parsed, out all, out unparsed);

            Assert.True(parsed);
            Assert.Equal(new[] { "GPIO", "TIMER" }, root.SubSymbols.Select(s => s.Name));
            Assert.Equal("40000004", all["GPIO.DIR"].MemoryAddressInHex);
            Assert.Equal(2, all["TIMER.CTRL"].SizeInBytes);
        }
    }
}
