/*
 * Checks how StartupArguments turns the command-line pairs, keyed by single letters, into flags
 * and values. The keys s, d, f and i each set a Configured flag and pass their text on unchanged,
 * so "12000" stays a string. For w, an existing file is opened (Workspace_Configured) while a
 * missing one becomes a create command. r turns on running the workspace only for the text "true".
 * An empty dictionary leaves ArgumentsConfigured false.
 */
using System.Collections.Generic;
using System.IO;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Xunit;

namespace Caltalix.Ucprobe.Tests.App
{
    /// <summary>
    /// The command set that App parses from the command line, as AppSystem.SetStartupProperties
    /// reads it back.
    /// </summary>
    public class StartupArgumentsTests
    {
        [Fact]
        public void EachCommandReachesItsSetting()
        {
            // GetTempFileName creates an empty file, so the w path exists; the finally block
            // deletes it.
            string workspace = Path.GetTempFileName();
            try
            {
                var arguments = new StartupArguments();
                arguments.SetStartupArguments(new Dictionary<string, string> {
                    { "s", "app.elf" }, { "d", "EFM32PG1B200F256GM48" }, { "f", "12000" }, { "i", "SWD" },
                    { "w", workspace }, { "r", "true" } });

                Assert.True(arguments.ArgumentsConfigured);
                // One array comparison puts all eight flags and values in a single failure
                // message.
                Assert.Equal(new object[] { true, "app.elf", true, "EFM32PG1B200F256GM48", true, "12000", true, "SWD" },
                             new object[] { arguments.SymbolFile_Configured, arguments.SymbolFile_Path,
                                            arguments.DeviceName_Configured, arguments.DeviceName_Value,
                                            arguments.Speed_Configured, arguments.Speed_Value,
                                            arguments.Interface_Configured, arguments.Interface_Value });
                // An existing workspace is opened, not created.
                Assert.True(arguments.Workspace_Configured);
                Assert.False(arguments.Create_Workspace_Command);
                Assert.Equal(workspace, arguments.Workspace_Path);
                Assert.True(arguments.Run_Current_Workspace);
            }
            finally
            {
                File.Delete(workspace);
            }
        }

        [Fact]
        public void AMissingWorkspaceIsCreatedAndRunNeedsTrue()
        {
            var arguments = new StartupArguments();
            // A path inside a folder that does not exist, and "yes", which does not count as true.
            arguments.SetStartupArguments(new Dictionary<string, string> {
                { "w", Path.Combine(Path.GetTempPath(), "no-such-dir", "new.wspx") }, { "r", "yes" } });

            Assert.False(arguments.Workspace_Configured);
            Assert.True(arguments.Create_Workspace_Command);
            Assert.False(arguments.Run_Current_Workspace);
            // Keys that are not given leave their flags false.
            Assert.False(arguments.SymbolFile_Configured);

            var none = new StartupArguments();
            none.SetStartupArguments(new Dictionary<string, string>());
            Assert.False(none.ArgumentsConfigured);
        }
    }
}
