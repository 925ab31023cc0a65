using System;
using System.IO;
using System.Reflection;
using Caltalix.Ucprobe.Common.Settings.Target.AnalogDevices;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Common
{
    /// <summary>
    /// The Analog Devices interface is offered when CrossCore Embedded Studio 2.5.0 or newer is
    /// installed, as its adiGPR.xml lists. The machine's own file is not there under Mono, so the
    /// list is read from a file of the test's.
    /// </summary>
    public class AnalogDevicesSettingsTests
    {
        [Fact]
        public void ANewerInstallCountsBesideAnOlderOne()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<products>" +
                "<product official_name=\"CrossCore Embedded Studio 2.4.0\" version=\"2.4.0\" />" +
                "<product official_name=\"CrossCore Embedded Studio 2.10.0\" version=\"2.10.0\" />" +
                "</products>");
            try
            {
                var arguments = new object[] { file, null };

                var installed = (bool)typeof(AnalogDevices_Settings).GetMethod("Parse_Checking_File", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(new AnalogDevices_Settings(), arguments);

                Assert.True(installed);
                Assert.Equal("CrossCore Embedded Studio 2.10.0", arguments[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
