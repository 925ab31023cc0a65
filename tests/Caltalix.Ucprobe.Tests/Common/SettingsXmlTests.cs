/*
 * Checks the XML elements the settings groups write. GeneralSettings writes the folders held by
 * the process-wide ApplicationPathManager and its logging switch; ProxySettings keeps the password
 * out of plain text and is reloaded through its string setters as the file loader would;
 * TCPIPSettings writes host and port under configuration and refuses values out of range. The
 * tests read the elements with plain LINQ to XML, so the element and attribute names checked here
 * are the file format.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using Caltalix.Ucprobe.Common.Settings.Target;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Common
{
    /// <summary>
    /// The settings file: each settings group writes its own element, and what was written is
    /// read back through the group's setters.
    /// </summary>
    public class SettingsXmlTests
    {
        [Fact]
        public void GeneralSettingsSaveTheRememberedFolders()
        {
            var manager = ApplicationPathManager.Instance;
            // The manager is a singleton shared by the whole process, so it is cleared first to
            // keep folders from other tests out of the list.
            manager.ClearPaths();
            foreach (var type in new[] { AppSettings.PathType.Default, AppSettings.PathType.OpenImages, AppSettings.PathType.OpenJLink,
                                         AppSettings.PathType.OpenSF, AppSettings.PathType.OpenWS, AppSettings.PathType.SaveWS })
            {
                // Each path ends in the enum's number, so the saved list shows which type each
                // entry came from.
                manager.AddPath(@"C:\ws\" + (int)type, true, type);
            }
            // The open-workspace dialog remembers its folder under the name it uses.
            manager.GetPath(AppSettings.PathType.Workspace).Path = @"C:\projects";

            XElement general = new GeneralSettings { IsLoggingEnabled = true }.Save();

            var paths = general.Element("paths").Elements("path").Select(p => (string)p.Attribute("value")).ToList();
            // Six entries in order; where C:\ws\4 would be, the folder set for PathType.Workspace
            // is written instead.
            Assert.Equal(new[] { @"C:\ws\0", @"C:\ws\1", @"C:\ws\2", @"C:\ws\3", @"C:\projects", @"C:\ws\5" }, paths);
            Assert.Equal("true", (string)general.Element("logging").Attribute("enabled"));
            // Element takes the first loggingType, which must be Debug.
            Assert.Equal("Debug", (string)general.Element("logging").Element("loggingTypes").Element("loggingType").Attribute("type"));
        }

        [Fact]
        public void ProxySettingsReadBackWhatTheySaved()
        {
            var saved = new ProxySettings();
            saved.SetMode("manual");
            saved.SetType("socks5");
            saved.SetServer("proxy.local");
            saved.SetPort("1080");
            saved.SetUsername("user");
            saved.SetPasswordRequired("true");
            saved.Password = "secret";

            XElement proxy = saved.Save();
            XElement settings = proxy.Element("settings");
            // The password attribute must not hold the text that was set.
            Assert.NotEqual("secret", (string)settings.Attribute("password"));

            var loaded = new ProxySettings();
            // The mode sits on the proxy element itself, the other values on its settings child.
            loaded.SetMode((string)proxy.Attribute("mode"));
            loaded.SetType((string)settings.Attribute("type"));
            loaded.SetServer((string)settings.Attribute("server"));
            loaded.SetPort((string)settings.Attribute("port"));
            loaded.SetUsername((string)settings.Attribute("username"));
            loaded.SetPasswordRequired((string)settings.Attribute("passwordRequired"));
            // SetPassword takes the stored form and the assert below expects the plain password
            // back.
            loaded.SetPassword((string)settings.Attribute("password"));

            Assert.Equal("secret", loaded.Password);
            XElement again = loaded.Save();
            // The password attribute is dropped from both copies before comparing, so the test
            // does not depend on the stored form being the same on two saves; every other
            // attribute must match exactly.
            settings.Attribute("password").Remove();
            again.Element("settings").Attribute("password").Remove();
            Assert.Equal(proxy.ToString(), again.ToString());
        }

        [Fact]
        public void TcpSettingsSaveHostAndPortAndRefuseBadOnes()
        {
            var tcp = new TCPIPSettings { RemoteHost = "192.168.0.10", RemotePort = "9930", IsSelected = true };

            XElement iface = tcp.Save();
            Assert.Equal("tcp", (string)iface.Attribute("type"));
            // The child elements are checked in their written order, not just for presence.
            Assert.Equal(new[] { "host", "port", "timeout", "timeOutEnabled", "isRunningInSafeMode", "errorTimeIndex" },
                         iface.Element("configuration").Elements().Select(e => e.Name.LocalName));
            Assert.Equal("192.168.0.10", (string)iface.Element("configuration").Element("host"));

            // 256 is outside the 0 to 255 range of an IPv4 part, and 70000 is above the highest
            // TCP port, 65535.
            Assert.Throws<ApplicationException>(() => tcp.RemoteHost = "192.168.0.256");
            Assert.Throws<ApplicationException>(() => tcp.RemotePort = "70000");
            // A refused value leaves the earlier port in place.
            Assert.Equal("9930", tcp.RemotePort);
        }
    }
}
