using System;
using System.Collections.Generic;
using System.IO;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Infrastructure.Settings.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.App
{
    /// <summary>
    /// The J-Link device list is read from the library when the communication settings load. The
    /// library is loaded through kernel32 and the list's view is WPF's, so under Mono only the look-up
    /// of the library's default place runs (it finds none here).
    /// </summary>
    public class JLinkFirstStartTests
    {
        [Fact]
        public void AFirstStartLooksUpTheLibraryAndASavedFolderStillWins()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var first = new SeggerJLinkSettings();
            var dispatcher = new SettingsDispatcher(null, null, new List<ISettings> { first });
            dispatcher.LoadCommunicationSettings();
            Assert.Equal(string.Empty, first.DllFolder);

            first.DllFolder = "/opt/SEGGER/JLinkARM.dll";
            dispatcher.PerformSavingProcess();
            var next = new SeggerJLinkSettings();
            new SettingsDispatcher(null, null, new List<ISettings> { next }).LoadCommunicationSettings();
            Assert.Equal("/opt/SEGGER/JLinkARM.dll", next.DllFolder);
        }
    }
}
