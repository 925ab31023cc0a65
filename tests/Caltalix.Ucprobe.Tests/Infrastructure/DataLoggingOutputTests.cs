/*
 * Checks how DataOutput.Start picks the CSV file for a logging run. NewWorkspace makes an empty
 * temp folder and registers it as the only workspace path in the shared ApplicationPathManager
 * instance. The asserts show that the DataLogging default folder is placed under that path. Each
 * test calls NewWorkspace before it builds its DataOutput.
 */
using System;
using System.IO;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    /// <summary>
    /// Starting a data-logging run picks the file the samples are written to: the configured one,
    /// the next free numbered one, or a default one in the workspace's DataLogging folder.
    /// </summary>
    public class DataLoggingOutputTests
    {
        private static string NewWorkspace()
        {
            string workspace = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workspace);
            // The path manager is a single shared instance, so paths left by an earlier test are
            // cleared first.
            ApplicationPathManager.Instance.ClearPaths();
            ApplicationPathManager.Instance.AddPath(workspace, true, AppSettings.PathType.Workspace);
            return workspace;
        }

        [Fact]
        public void AConfiguredFileInAFolderThatIsGoneFallsBackToTheDefaultFile()
        {
            string workspace = NewWorkspace();
            // The "gone" folder is never created, so the configured file cannot be used.
            var output = new DataOutput(string.Empty) { OutputFile = Path.Combine(workspace, "gone", "log.csv") };

            output.Start("Time,a");

            // Only the folder of the default file is checked, not its name.
            Assert.Equal(Path.Combine(workspace, "DataLogging"), Path.GetDirectoryName(output.OutputFile));
            Assert.True(File.Exists(output.OutputFile));
        }

        [Fact]
        public void ANewRunTakesTheNextNumberAfterEarlierSessions()
        {
            string workspace = NewWorkspace();
            // This creates TEST_001 to TEST_005. Each file has different content, and they are
            // written from the highest number down.
            for (int i = 5; i >= 1; i--)
                File.WriteAllText(Path.Combine(workspace, "TEST_00" + i + ".csv"), "session " + i);
            var output = new DataOutput(string.Empty) { OutputFile = Path.Combine(workspace, "TEST_001.csv") };

            output.Start("Time,a");

            // TEST_005 is the highest existing session, so the run takes TEST_006 even though
            // TEST_001 was configured.
            Assert.Equal(Path.Combine(workspace, "TEST_006.csv"), output.OutputFile);
        }
    }
}
