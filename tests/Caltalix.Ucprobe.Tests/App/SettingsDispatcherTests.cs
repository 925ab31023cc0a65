/*
 * Checks that SettingsDispatcher writes the communication and general settings and that a second
 * dispatcher, built from new interface objects as on the next start, gets them back only through
 * its Load calls. It also checks that the options dialog's request and save commands, sent through
 * the shared event aggregator, reach the live settings object and the file. Each test first points
 * XDG_CONFIG_HOME at a new, not yet created temporary folder, so what one test saves is not
 * another test's starting state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator;
using Caltalix.Ucprobe.Infrastructure.Settings.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.App
{
    public class SettingsDispatcherTests
    {
        // The serial and debugger interfaces carry WPF types, which Mono cannot load. The JTAG UART
        // interface saves no element of its own.
        private static List<ISettings> Interfaces() => new List<ISettings> { new CloudOnlySettings(), new TCPIPSettings(), new JTAGUARTSettings(), new USBSettings() };

        [Fact]
        public void SavedSettingsAreReadBackOnTheNextStart()
        {
            // A new GUID folder per test, so no settings written by an earlier test or run are
            // found by the loads below.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var saved = new SettingsDispatcher(null, null, Interfaces());
            var tcp = (TCPIPSettings)saved.CommSettings.Interfaces.First(i => i is TCPIPSettings);
            tcp.RemoteHost = "10.1.2.3";
            tcp.RemotePort = "9931";
            tcp.TimeOutValue = 7;
            tcp.IsTimeOutEnabled = true;
            tcp.IsRunningInSafeMode = true;
            tcp.ErrorTimeIndex = 4;
            // Index 3 is the USBSettings because Interfaces() lists Cloud Only, TCP/IP, JTAG UART
            // and USB in that order; the cast throws if that order changes.
            var usb = (USBSettings)saved.CommSettings.Interfaces[3];
            usb.DevicePath = @"\\?\usb#vid_1234";
            usb.TimeOutValue = 9;
            usb.IsTimeOutEnabled = false;
            // The loaded dispatcher must report this choice through its callback as
            // SettingsType.TCPIPSettings.
            saved.CommSettings.SelectedInterface = tcp;
            saved.CommSettings.SampleSpeed = 20;
            saved.GeneralSettings.IsCheckForUpdatesEnabled = false;
            saved.GeneralSettings.Proxy.SetServer("proxy.local");
            saved.PerformSavingProcess();

            // NotApplied is the starting value, so the assert below proves that the callback
            // passed to the constructor actually ran while loading.
            SettingsType selected = SettingsType.NotApplied;
            var loaded = new SettingsDispatcher(null, type => selected = type, Interfaces());
            // Both loads are called, as at start-up; the asserts on GeneralSettings and
            // CommSettings come after both.
            loaded.LoadInternetSettings();
            loaded.LoadCommunicationSettings();

            Assert.Equal(SettingsType.TCPIPSettings, selected);
            // Comparing the saved XML of the two objects checks host, port, timeout, safe mode and
            // error index in one string, without listing each field.
            Assert.Equal(tcp.Save().ToString(), loaded.CommSettings.SelectedInterface.Save().ToString());
            Assert.Equal(usb.Save().ToString(), loaded.CommSettings.Interfaces[3].Save().ToString());
            Assert.Equal(20, loaded.CommSettings.SampleSpeed);
            Assert.False(loaded.GeneralSettings.IsCheckForUpdatesEnabled);
            Assert.Equal(saved.GeneralSettings.Save().ToString(), loaded.GeneralSettings.Save().ToString());
            // GetJLinkType turns the lowercase name "swd" into JLinkType.SWD.
            Assert.Equal(Caltalix.Ucprobe.Common.Settings.Target.JLink.Common.JLinkType.SWD, loaded.GetJLinkType("swd"));
        }
    
        [Fact]
        public void TheOptionsDialogGetsTheLiveSettingsAndItsSaveRequestWritesThem()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // Definitions.EventAggregator is static, so each test installs a fresh one before the
            // dispatcher is built; the dispatcher then answers on the aggregator this test sends
            // through.
            Definitions.EventAggregator = new DispatcherEventAggregator(new Microsoft.Practices.Prism.Events.EventAggregator());
            var dispatcher = new SettingsDispatcher(null, null, Interfaces());
            SettingsResponseCommand response = null;
            Action<SettingsResponseCommand> onResponse = r => response = r;
            Definitions.EventAggregator.Subscribe(onResponse);

            // The response is checked straight after SendMessage, so the answer has to be
            // delivered before SendMessage returns.
            Definitions.EventAggregator.SendMessage(new SettingsRequestCommand("dialog") { Action = SettingsRequestCommand.CommandAction.RequestToSettings });
            // Same, not Equal: the dialog gets the dispatcher's own object, so its edits change
            // the live settings without a copy being handed back.
            Assert.Same(dispatcher.CommSettings, response.CommunicationSettings);
            Assert.Equal("dialog", response.GetInvokerId());

            // Interfaces[1] is the TCP/IP entry; the change is made only through the object the
            // dialog received.
            response.CommunicationSettings.SelectedInterface = response.CommunicationSettings.Interfaces[1];
            Definitions.EventAggregator.SendMessage(new SettingsRequestCommand("dialog") { Action = SettingsRequestCommand.CommandAction.SaveSettings });
            // A new dispatcher reads the file, so the selection can only come from what
            // SaveSettings wrote.
            var reloaded = new SettingsDispatcher(null, null, Interfaces());
            reloaded.LoadCommunicationSettings();
            Assert.Equal(SettingsType.TCPIPSettings, reloaded.CommSettings.SelectedInterface.GetSettingsType());
        }
    }
}
