using System;
using System.Collections.Generic;
using System.IO;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.Settings.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    public class SettingsInterfacesTests
    {
        // The JTAG UART interface saves no element of its own.
        private static List<ISettings> Interfaces() => new List<ISettings> { new JTAGUARTSettings(), new TCPIPSettings() };

        [Fact]
        public void SavedSelectionIsReadBackBesideAnInterfaceThatSavesNothing()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var saved = new SettingsDispatcher(null, null, Interfaces());
            saved.CommSettings.SelectedInterface = saved.CommSettings.Interfaces[1];
            saved.PerformSavingProcess();

            var loaded = new SettingsDispatcher(null, null, Interfaces());
            loaded.LoadCommunicationSettings();

            Assert.IsType<TCPIPSettings>(loaded.CommSettings.SelectedInterface);
        }
    }
}
