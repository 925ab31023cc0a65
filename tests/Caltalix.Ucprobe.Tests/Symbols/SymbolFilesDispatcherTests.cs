/*
 * Runs SymbolFiles_Dispatcher.SetSymbolFileRoot on each symbol file format. It checks the
 * ProbeSymbol tree that comes back and the dictionary of all symbols keyed by dotted path. Write
 * puts text formats into a new temp folder. CompileElf builds the ELF file from C source with gcc,
 * and NmAddress reads addresses with nm, so both tools must be on the PATH. Parse asserts a
 * successful parse, so failure cases either catch the exception it raises or call
 * SetSymbolFileRoot directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Xunit;
using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;

namespace Caltalix.Ucprobe.Tests.Symbols
{
    /// <summary>
    /// Each symbol file format goes through SymbolFiles_Dispatcher.SetSymbolFileRoot into the tree
    /// of ProbeSymbol that the symbol browser shows. The ELF file is built here with gcc -g and
    /// read through readelf (Util\ELF\readelf.exe beside the parser).
    /// </summary>
    public class SymbolFilesDispatcherTests
    {
        /// <summary>
        /// main uses all three globals. The struct holds a 4-byte int at offset 0 and a short at
        /// offset 4, padded to 8 bytes, which the asserts on origin rely on.
        /// </summary>
        const string CSource =
            "struct point { int x; short y; };\n" +
            "int counter = 5;\n" +
            "struct point origin = { 1, 2 };\n" +
            "unsigned char buffer[16];\n" +
            "int main(void) { return counter + origin.x + buffer[0]; }\n";

        /// <summary>
        /// Each call makes a new folder, so files with the same name in different tests never
        /// collide.
        /// </summary>
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "symbols-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Write(string name, string content)
        {
            string path = Path.Combine(NewDir(), name);
            File.WriteAllText(path, content);
            return path;
        }

        static string Run(string file, string args)
        {
            // Redirecting the streams needs UseShellExecute set to false.
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(info))
            {
                // Both streams are read to the end before WaitForExit. A non-zero exit code fails
                // the test and shows the command and its stderr.
                string output = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, file + " " + args + ": " + error);
                return output;
            }
        }

        /// <summary>
        /// dwarf is the gcc flag that picks the DWARF version. -O0 turns off optimisation, and
        /// app.elf is written next to app.c.
        /// </summary>
        static string CompileElf(string dwarf, string cSource = CSource)
        {
            string source = Write("app.c", cSource);
            string elf = Path.Combine(Path.GetDirectoryName(source), "app.elf");
            Run("gcc", "-g " + dwarf + " -O0 -o \"" + elf + "\" \"" + source + "\"");
            return elf;
        }

        /// <summary>
        /// nm prints "address type name". The first line ending in " name" is taken, and its first
        /// field is read as hex. First throws if no line matches.
        /// </summary>
        static uint NmAddress(string elf, string name)
        {
            string line = Run("nm", "\"" + elf + "\"").Split('\n').First(l => l.EndsWith(" " + name));
            return Convert.ToUInt32(line.Split(' ')[0], 16);
        }

        /// <summary>
        /// Besides the root, a successful parse must set parsed, return a non-null unparsed
        /// dictionary and mark the root as a symbol file.
        /// </summary>
        static ProbeSymbol Parse(FileType type, string path, out Dictionary<string, ProbeSymbol> all)
        {
            bool parsed;
            Dictionary<string, NodeContent> unparsed;
            ProbeSymbol root = new SymbolFiles_Dispatcher().SetSymbolFileRoot(type, path, out parsed, out all, out unparsed);
            Assert.True(parsed);
            Assert.NotNull(unparsed);
            Assert.True(root.IsSymbolFile);
            return root;
        }

        /// <summary>
        /// Single throws unless exactly one child has that name.
        /// </summary>
        static ProbeSymbol Child(ProbeSymbol parent, string name)
        {
            return parent.SubSymbols.Single(s => s.Name == name);
        }

        [Fact]
        public void ElfFileGivesItsCompileUnitsAndGlobalVariables()
        {
            string elf = CompileElf("-gdwarf-4");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.ELF_File, elf, out all);

            Assert.Equal("app.elf", root.Name);
            ProbeSymbol unit = Assert.Single(root.SubSymbols);
            Assert.True(unit.IsCompileUnit);
            Assert.Equal("app.c", unit.Name);
            // The source declares counter, origin and buffer in that order, but the unit lists
            // them sorted by name.
            Assert.Equal(new[] { "buffer", "counter", "origin" }, unit.SubSymbols.Select(s => s.Name));

            ProbeSymbol counter = Child(unit, "counter");
            Assert.Equal("int", counter.DataType);
            Assert.Equal(4, counter.SizeInBytes);
            Assert.Equal(NmAddress(elf, "counter"), counter.MemoryAddress);

            ProbeSymbol buffer = Child(unit, "buffer");
            Assert.True(buffer.IsArray);
            Assert.Equal("unsigned char [16]", buffer.DataType);
            // For an array, SizeInBytes2 holds the whole size: 16 elements × 1 byte = 16.
            Assert.Equal(16, buffer.SizeInBytes2);
            Assert.Equal(NmAddress(elf, "buffer"), buffer.MemoryAddress);

            ProbeSymbol origin = Child(unit, "origin");
            uint originAddress = NmAddress(elf, "origin");
            Assert.True(origin.IsStruct);
            Assert.Equal("point", origin.DataType);
            Assert.Equal(8, origin.SizeInBytes);
            Assert.Equal(originAddress, origin.MemoryAddress);
            ProbeSymbol y = Child(origin, "y");
            Assert.Equal("short int", y.DataType);
            Assert.Equal(2, y.SizeInBytes);
            // y follows the 4-byte x, so its address is the address of origin + 4.
            Assert.Equal(originAddress + 4, y.MemoryAddress);
            // The dictionary holds the same node object as the tree, under the path "origin.y".
            Assert.Same(y, all["origin.y"]);
        }

        [Fact]
        public void ElfTwoDimensionalArrayKeepsItsDeclaredDimensionOrder()
        {
            string elf = CompileElf("-gdwarf-4", "int grid[2][3];\nint main(void) { return grid[1][2]; }\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.ELF_File, elf, out all);

            ProbeSymbol grid = Child(Assert.Single(root.SubSymbols), "grid");
            Assert.Equal("int [2][3]", grid.DataType);
            // The dimensions come back in declared order, outermost first: 2 then 3.
            Assert.Equal(new[] { 2, 3 }, grid.ArrayDimensions);
        }

        [Fact]
        public void ElfFileWithDwarf5IsRejectedForTheDwarfWarning()
        {
            string elf = CompileElf("-gdwarf-5");

            // Assert.Throws wants exactly Exception, not a derived type. DWARF 5 is refused with
            // the message "dwarf".
            var e = Assert.Throws<Exception>(() => Parse(FileType.ELF_File, elf, out _));
            Assert.Equal("dwarf", e.Message);
        }

        [Fact]
        public void DeclarationFileGivesItsSymbolsAndIsDeleted()
        {
            // Mode's address has only seven hex digits, and MemoryAddressInHex pads it to eight as
            // "02000014".
            string cdf = Write("motor.cdf",
                "<?xml version=\"1.0\"?>\r\n<ArrayOfSymbolElem>\r\n" +
                "  <SymbolElem><Name>Motor</Name><Children>\r\n" +
                "    <SymbolElem><Name>Speed</Name><DataType>int</DataType><MemoryAddress>20000010</MemoryAddress><Size>4</Size></SymbolElem>\r\n" +
                "    <SymbolElem><Name>Mode</Name><DataType>char</DataType><MemoryAddress>2000014</MemoryAddress><Size>1</Size></SymbolElem>\r\n" +
                "  </Children></SymbolElem>\r\n</ArrayOfSymbolElem>\r\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.CDF_File, cdf, out all);

            // The root takes the file name without its extension, and the children come back
            // sorted, Mode before Speed.
            Assert.Equal("motor", root.Name);
            ProbeSymbol motor = Assert.Single(root.SubSymbols);
            Assert.Equal(new[] { "Mode", "Speed" }, motor.SubSymbols.Select(s => s.Name));
            ProbeSymbol speed = Child(motor, "Speed");
            Assert.Equal("Motor.Speed", speed.Path);
            Assert.Equal("int", speed.DataType);
            Assert.Equal(4, speed.SizeInBytes);
            Assert.Equal("20000010", speed.MemoryAddressInHex);
            Assert.Equal("02000014", Child(motor, "Mode").MemoryAddressInHex);
            Assert.Same(speed, all["Motor.Speed"]);
            // The dispatcher deletes the .cdf file after parsing it.
            Assert.False(File.Exists(cdf));
        }

        [Fact]
        public void CustomSymbolFileGivesSymbolsAndGroups()
        {
            // Addresses are accepted as 0x hex and as decimal. 536870932 is 0x20000000 + 20 =
            // 0x20000014. rpm has 3 elements of 2 bytes, so its type is "short[3]" and its size is
            // 6.
            string csf = Write("custom.csf",
                "<CustomSymbols>\r\n" +
                "  <Symbol><Name>speed</Name><DataType Size=\"4\">int</DataType><MemoryAddress>0x20000010</MemoryAddress></Symbol>\r\n" +
                "  <GroupOfSymbols><GroupName>motor</GroupName><Symbols>\r\n" +
                "    <Symbol><Name>rpm</Name><DataType Size=\"2\" IsArray=\"1\" ArrayLength=\"3\">short</DataType><MemoryAddress>536870932</MemoryAddress></Symbol>\r\n" +
                "  </Symbols></GroupOfSymbols>\r\n</CustomSymbols>\r\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.CSF_File, csf, out all);

            // Groups and symbols share one list sorted by name.
            Assert.Equal(new[] { "motor", "speed" }, root.SubSymbols.Select(s => s.Name));
            Assert.Equal("20000010", Child(root, "speed").MemoryAddressInHex);
            ProbeSymbol rpm = Assert.Single(Child(root, "motor").SubSymbols);
            Assert.Equal("motor.rpm", rpm.Path);
            Assert.Equal("short[3]", rpm.DataType);
            Assert.True(rpm.IsArray);
            Assert.Equal(6, rpm.SizeInBytes2);
            Assert.Equal("20000014", rpm.MemoryAddressInHex);
        }

        [Fact]
        public void CustomSymbolFileGivesFullPathsInNestedGroups()
        {
            string csf = Write("custom.csf",
                "<CustomSymbols>\r\n" +
                "  <GroupOfSymbols><GroupName>motor</GroupName>\r\n" +
                "    <GroupOfSymbols><GroupName>axis</GroupName><Symbols>\r\n" +
                "      <Symbol><Name>speed</Name><DataType Size=\"4\">int</DataType><MemoryAddress>0x20000010</MemoryAddress></Symbol>\r\n" +
                "    </Symbols></GroupOfSymbols>\r\n" +
                "  </GroupOfSymbols>\r\n</CustomSymbols>\r\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.CSF_File, csf, out all);

            ProbeSymbol axis = Assert.Single(Child(root, "motor").SubSymbols);
            Assert.Equal("motor.axis", axis.Path);
            // Nested groups join their names with dots, from the root group down to the symbol.
            Assert.Equal("motor.axis.speed", Assert.Single(axis.SubSymbols).Path);
        }

        [Fact]
        public void CustomSymbolFileWithAnotherRootIsRefused()
        {
            // The root element is Symbols, not CustomSymbols, so the file is refused with the
            // message below.
            string csf = Write("custom.csf", "<Symbols><Symbol><Name>speed</Name></Symbol></Symbols>");

            var e = Assert.Throws<Exception>(() => Parse(FileType.CSF_File, csf, out _));
            Assert.Equal("File does not appear to be a valid xml file.", e.Message);
        }

        [Fact]
        public void SfrFileGivesPeripheralsRegistersAndFields()
        {
            // The "; Timer Group" line starts the peripheral named Timer. Names with a dot become
            // fields of the register named before the dot. The root name is the file name in upper
            // case.
            string sfr = Write("stm.sfr",
                "; Timer Group\r\n" +
                "sfr = \"TIM_CR\", \"Memory\", 0x40000000, 4, base=16\r\n" +
                "sfr = \"TIM_CR.EN\", \"Memory\", 0x40000000, 4, bitRange=0\r\n" +
                "sfr = \"TIM_CR.MODE\", \"Memory\", 0x40000000, 4, bitRange=3-1\r\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.SFR_File, sfr, out all);

            Assert.Equal("STM", root.Name);
            ProbeSymbol timer = Assert.Single(root.SubSymbols);
            Assert.Equal("Timer", timer.Name);
            ProbeSymbol register = Assert.Single(timer.SubSymbols);
            Assert.Equal("STM.Timer.TIM_CR", register.Path);
            Assert.Equal("40000000", register.MemoryAddressInHex);
            Assert.Equal(4, register.SizeInBytes);
            Assert.Equal(new[] { "EN", "MODE" }, register.SubSymbols.Select(s => s.Name));
            ProbeSymbol mode = Child(register, "MODE");
            // bitRange=3-1 gives start bit 1 and end bit 3, and the type text lists them low to
            // high.
            Assert.Equal("Field [1...3]", mode.DataType);
            Assert.Equal(1, mode.Mask_Start_Bit);
            Assert.Equal(3, mode.Mask_End_Bit);
        }

        [Fact]
        public void SfrFileWithLineFeedsGivesOnePeripheralPerSection()
        {
            // The same layout with only line feeds: each "; ... Group" line still starts a new
            // peripheral.
            string sfr = Write("stm.sfr",
                "; Timer Group\n" +
                "sfr = \"TIM_CR\", \"Memory\", 0x40000000, 4, base=16\n" +
                "; Uart Group\n" +
                "sfr = \"UART_DR\", \"Memory\", 0x40001000, 4, base=16\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.SFR_File, sfr, out all);

            Assert.Equal(new[] { "Timer", "Uart" }, root.SubSymbols.Select(s => s.Name));
            Assert.Equal("TIM_CR", Assert.Single(Child(root, "Timer").SubSymbols).Name);
            Assert.Equal("UART_DR", Assert.Single(Child(root, "Uart").SubSymbols).Name);
        }

        [Fact]
        public void SvdFileGivesPeripheralsRegistersAndFields()
        {
            // The register address is baseAddress + addressOffset = 0x40020000 + 0x14 =
            // 0x40020014. A size of 32 bits becomes 4 bytes.
            string svd = Write("demo.svd",
                "<?xml version=\"1.0\"?>\r\n<device><name>DEMO</name><peripherals><peripheral>" +
                "<name>GPIOA</name><baseAddress>0x40020000</baseAddress><registers><register>" +
                "<name>ODR</name><addressOffset>0x14</addressOffset><size>32</size>" +
                "<fields><field><name>OD0</name><bitOffset>0</bitOffset><bitWidth>1</bitWidth></field></fields>" +
                "</register></registers></peripheral></peripherals></device>\r\n");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.SVD_File, svd, out all);

            Assert.Equal("DEMO", root.Name);
            ProbeSymbol gpio = Assert.Single(root.SubSymbols);
            ProbeSymbol odr = Assert.Single(gpio.SubSymbols);
            Assert.Equal("DEMO.GPIOA.ODR", odr.Path);
            Assert.Equal(0x40020014u, odr.MemoryAddress);
            Assert.Equal(4, odr.SizeInBytes);
            Assert.Equal("OD0", Assert.Single(odr.SubSymbols).Name);
            Assert.Same(odr, all["DEMO.GPIOA.ODR"]);
        }

        [Fact]
        public void MqttFileGivesBrokersTopicsAndVariables()
        {
            // In the path, the dot in the host name shows as %%, while the slash in the topic name
            // is kept. AccessMode "R" makes the topic read-only, and the float variable takes 4
            // bytes.
            string mqtt = Write("plant.mqtt",
                "<Brokers><Broker HostName=\"broker.local\" Port=\"1883\" ClientID=\"probe\">" +
                "<Topic Name=\"plant/temp\" AccessMode=\"R\"><Payload>" +
                "<Variable Name=\"celsius\" DataType=\"float\" Description=\"Temperature\" />" +
                "</Payload></Topic></Broker></Brokers>");
            Dictionary<string, ProbeSymbol> all;

            ProbeSymbol root = Parse(FileType.MQTT_File, mqtt, out all);

            Assert.Equal("plant.mqtt", root.Name);
            ProbeSymbol broker = Assert.Single(root.SubSymbols);
            Assert.Equal("plant.mqtt.broker%%local", broker.Path);
            Assert.Equal(1883, broker.Port);
            ProbeSymbol topic = Assert.Single(broker.SubSymbols);
            Assert.True(topic.IsReadOnly);
            ProbeSymbol celsius = Assert.Single(topic.SubSymbols);
            Assert.Equal(4, celsius.SizeInBytes);
            Assert.Equal("broker.local", celsius.HostName);
            Assert.Same(celsius, all["plant.mqtt.broker%%local.plant/temp.celsius"]);
        }

        /// <summary>
        /// Runs once for each listed format with a path that does not exist in a new empty folder.
        /// </summary>
        [Theory]
        [InlineData(FileType.ELF_File)]
        [InlineData(FileType.CDF_File)]
        [InlineData(FileType.SFR_File)]
        [InlineData(FileType.SVD_File)]
        [InlineData(FileType.MQTT_File)]
        public void MissingFileIsNotParsed(FileType type)
        {
            bool parsed;
            Dictionary<string, ProbeSymbol> all;
            Dictionary<string, NodeContent> unparsed;

            // A missing file does not throw. It gives a null root, a false flag and null for both
            // dictionaries.
            ProbeSymbol root = new SymbolFiles_Dispatcher().SetSymbolFileRoot(type, Path.Combine(NewDir(), "missing"), out parsed, out all, out unparsed);

            Assert.Null(root);
            Assert.False(parsed);
            Assert.Null(all);
            Assert.Null(unparsed);
        }
    }
}
