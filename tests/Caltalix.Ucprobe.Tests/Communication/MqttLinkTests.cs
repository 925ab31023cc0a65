/*
 * Runs the MQTT link against a real mosquitto process that the constructor starts on a free
 * loopback port, from a config file written into a temporary folder. The broker logs each
 * subscription to stderr, which is collected in brokerLog, and the tests treat a "client QoS
 * topic" line there as proof that a subscription is in place. The board is a second M2Mqtt client
 * that subscribes to a topic and stores the name/value pair of each message. Two tests go the
 * whole way from SendSymbolsToSymbolsDispatcher through a started SymbolsDispatcher; the other two
 * drive GenericTargetAPI directly to check re-subscribing after a broker restart and the error
 * from a broker that is down. xUnit makes a new instance per test, so each test gets its own
 * broker, port and folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Communication.GenericTarget.API;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using uPLibrary.Networking.M2Mqtt;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Communication
{
    /// <summary>
    /// A cloud workspace's link, the MQTT target the settings select, talking through a mosquitto
    /// broker started on 127.0.0.1 to a board played by a second MQTT client.
    /// </summary>
    public class MqttLinkTests : IDisposable
    {
        /// <summary>
        /// The port is chosen before the broker starts and then written into its config.
        /// </summary>
        readonly int port = FreePort();
        readonly string folder = Path.Combine(Path.GetTempPath(), "mqtt-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder brokerLog = new StringBuilder();
        readonly Process broker;

        public MqttLinkTests()
        {
            // The static aggregator is replaced before any dispatcher or link is made, so nothing
            // left over from other tests receives these messages.
            Definitions.EventAggregator = new DispatcherEventAggregator(new Microsoft.Practices.Prism.Events.EventAggregator());
            Directory.CreateDirectory(folder);
            var config = Path.Combine(folder, "mosquitto.conf");
            // log_type subscribe with log_dest stderr makes mosquitto write each subscription to
            // the redirected error stream, and allow_anonymous lets both clients connect without a
            // user name.
            File.WriteAllText(config, "listener " + port + " 127.0.0.1\nallow_anonymous true\nlog_dest stderr\nlog_type subscribe\n");
            broker = new Process { StartInfo = new ProcessStartInfo("mosquitto", "-c " + config) { UseShellExecute = false, RedirectStandardError = true } };
            // Output lines arrive on a background thread, so brokerLog is only touched under its
            // lock, here and in every check that reads it.
            broker.ErrorDataReceived += (s, e) => { lock (brokerLog) brokerLog.AppendLine(e.Data); };
            broker.Start();
            // ErrorDataReceived is only raised after BeginErrorReadLine starts the asynchronous
            // read.
            broker.BeginErrorReadLine();
            // The broker counts as up once a TCP connect to its port succeeds; a SocketException
            // means it is not listening yet.
            if (!Until(() => { try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; } }))
            {
                // No instance exists when the constructor throws, so the broker and folder are
                // cleaned up here before the exception.
                Dispose();
                throw new InvalidOperationException("mosquitto did not start");
            }
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is read back and released
            // for the broker.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }

        static bool Until(Func<bool> condition)
        {
            // Checks first and sleeps 50 ms between tries, giving up after 10 seconds with false.
            for (var deadline = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < deadline; Thread.Sleep(50))
                if (condition()) return true;
            return false;
        }

        /// <summary>
        /// The link the program makes for a workspace whose selected interface is Cloud Only.
        /// </summary>
        static GenericTargetAPI Link()
        {
            var link = new GenericTargetAPI();
            // The same settings a workspace gets when Cloud Only is its selected interface.
            link.ConfigureTargetFromSettings(App.SymbolsDispatcherTests.Selecting(new CloudOnlySettings()));
            return link;
        }

        /// <summary>
        /// A payload variable as the MQTT symbol file gives it: it carries its broker and topic.
        /// </summary>
        ProbeSymbol Variable(string topic, string name, string dataType)
        {
            // Broker, port, client ID and keep-alive travel with the symbol rather than with the
            // interface settings.
            return new ProbeSymbol(SymbolsDefinitions.SymbolType.NormalVar)
            {
                Name = name, DataType = dataType, TopicName = topic, SizeInBytes = 4,
                HostName = "127.0.0.1", Port = port, ClientID = "ucprobe", KeepAlive = 60
            };
        }

        static ReadRequest Request(ProbeSymbol symbol)
        {
            var request = new ReadRequest(symbol);
            // The request carries one control update for its own symbol.
            request.UpdatesRequest.Add(new UpdateControlRequest { Symbol = symbol });
            return request;
        }

        /// <summary>
        /// The stand-in board: it keeps its variables by name in memory from the JSON the program
        /// publishes on the topic, and is returned once the broker has its subscription.
        /// </summary>
        MqttClient Board(string topic, Dictionary<string, string> memory)
        {
            var board = new MqttClient("127.0.0.1", port, false, MqttSslProtocols.None, null, null);
            board.MqttMsgPublishReceived += (s, e) =>
            {
                // The first "name":"value" pair in the payload is kept; the value must be a quoted
                // string to match, which is why the asserts compare text such as "300".
                var pair = Regex.Match(Encoding.UTF8.GetString(e.Message), "\"(\\w+)\":\"([^\"]*)\"");
                lock (memory) memory[pair.Groups[1].Value] = pair.Groups[2].Value;
            };
            // Client ID "board", no user, password or will, a clean session and a 60-second
            // keep-alive.
            board.Connect("board", null, null, false, 0, false, null, null, true, 60);
            board.Subscribe(new[] { topic }, new byte[] { 1 });
            // The board is only returned once the broker logged its QoS 1 subscription, so a
            // publication sent next is not missed.
            Assert.True(Until(() => { lock (brokerLog) return brokerLog.ToString().Contains("board 1 " + topic); }));
            return board;
        }

        [Fact]
        public void ReadsTwoSymbolsAndWritesOne()
        {
            // The board keeps its variables by name and takes the JSON the program publishes.
            var memory = new Dictionary<string, string> { { "Setpoint", "0" } };
            // "Setpoint" is filled in beforehand so the check below can index it before the write
            // has arrived.
            var board = Board("board/setpoint", memory);

            // The controls hand their symbols to the program's symbols dispatcher.
            var dispatcher = App.SymbolsDispatcherTests.Started(new CloudOnlySettings());
            var send = SendSymbolsToSymbolsDispatcher.Instance;

            // A read subscribes the program to the variable's topic; the board's values arrive later
            // as publications on it.
            send.SendSymbolsToCommunications(Variable("board/temperature", "Temperature", "int"), null, "AUX");
            send.SendSymbolsToCommunications(Variable("board/speed", "Speed", "unsigned short"), null, "AUX");
            // Both topics must show up as QoS 1 subscriptions of the client "ucprobe".
            Assert.True(Until(() => { lock (brokerLog) return brokerLog.ToString().Contains("ucprobe 1 board/temperature") && brokerLog.ToString().Contains("ucprobe 1 board/speed"); }));

            // As a writable control encodes the number it sends.
            var setpoint = Variable("board/setpoint", "Setpoint", "unsigned int");
            // GetByteInformation encodes 300 in the symbol's four bytes, the form the link has to
            // turn back into text.
            send.SendSymbolsToCommunications(setpoint, null, "AUX",
                TargetTaskType.TaskType.Write, 0, Definitions.GetByteInformation(setpoint, 300));
            Assert.True(Until(() => { lock (memory) return memory["Setpoint"] == "300"; }));

            dispatcher.Stop();
            board.Disconnect();
        }

        [Fact]
        public void WritesAnUnsignedAndASignedChar()
        {
            var memory = new Dictionary<string, string>();
            var board = Board("board/chars", memory);

            var dispatcher = App.SymbolsDispatcherTests.Started(new CloudOnlySettings());
            var send = SendSymbolsToSymbolsDispatcher.Instance;

            // One-byte variables: an unsigned one above 127 and a negative signed one.
            var level = Variable("board/chars", "Level", "unsigned char");
            var offset = Variable("board/chars", "Offset", "signed char");
            // The chained assignment makes both variables one byte wide.
            level.SizeInBytes = offset.SizeInBytes = 1;
            send.SendSymbolsToCommunications(level, null, "AUX",
                TargetTaskType.TaskType.Write, 0, Definitions.GetByteInformation(level, 200));
            send.SendSymbolsToCommunications(offset, null, "AUX",
                TargetTaskType.TaskType.Write, 0, Definitions.GetByteInformation(offset, -5));
            // Both writes go to one topic, so the board must hold both names before the values are
            // compared.
            Assert.True(Until(() => { lock (memory) return memory.ContainsKey("Level") && memory.ContainsKey("Offset"); }));
            // 200 must not come out as a negative byte, and -5 must keep its sign, so the link has
            // to decode each byte by its data type.
            Assert.Equal("200", memory["Level"]);
            Assert.Equal("-5", memory["Offset"]);

            dispatcher.Stop();
            board.Disconnect();
        }

        [Fact]
        public void ASubscribedTopicIsSubscribedAgainAfterTheBrokerRestarts()
        {
            var link = Link();
            CommCapabilities capabilities;
            // Opening does not need the broker, as the unreachable-broker test shows; the
            // connection is made by the first read.
            Assert.True(link.OpenTarget(out capabilities));
            var temperature = Variable("board/temperature", "Temperature", "int");
            link.Read(Request(temperature));
            Assert.True(Until(() => { lock (brokerLog) return brokerLog.ToString().Contains("ucprobe 1 board/temperature"); }));

            // The broker goes down and comes back on the same port, without the old subscriptions.
            broker.Kill();
            broker.WaitForExit(5000);
            // After the broker dies the link must report itself closed before the restart.
            Assert.True(Until(() => !link.IsTargetOpened()));
            var restartLog = new StringBuilder();
            // The same config file, so the new broker listens on the same port, but it starts with
            // no subscriptions.
            var restarted = new Process { StartInfo = new ProcessStartInfo("mosquitto", "-c " + Path.Combine(folder, "mosquitto.conf")) { UseShellExecute = false, RedirectStandardError = true } };
            restarted.ErrorDataReceived += (s, e) => { lock (restartLog) restartLog.AppendLine(e.Data); };
            restarted.Start();
            restarted.BeginErrorReadLine();
            // The restarted process is not the broker field that Dispose stops, so it is killed
            // here.
            try
            {
                Assert.True(Until(() => { try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; } }));

                // The next read connects again and must subscribe to the topic on the new session.
                link.Read(Request(temperature));
                // A separate log is searched, so the subscription line from the first broker
                // cannot satisfy this check.
                Assert.True(Until(() => { lock (restartLog) return restartLog.ToString().Contains("ucprobe 1 board/temperature"); }));
                link.CloseTarget();
            }
            finally
            {
                restarted.Kill();
                restarted.WaitForExit(5000);
                restarted.Dispose();
            }
        }

        [Fact]
        public void UnreachableBrokerRaisesAProbeCommunicationError()
        {
            // The broker is stopped before the link exists, so its first connection attempt fails.
            broker.Kill();
            broker.WaitForExit(5000);
            var link = Link();
            CommCapabilities capabilities;
            Assert.True(link.OpenTarget(out capabilities));
            // The failed connection surfaces as ProbeCommunicationException with the hint "MQTT
            // ERROR".
            var error = Assert.Throws<ProbeCommunicationException>(() => link.Read(Request(Variable("board/temperature", "Temperature", "int"))));
            Assert.Equal("MQTT ERROR", error.ExceptionErrorHint);
            // A read that could not connect leaves the target closed.
            Assert.False(link.IsTargetOpened());
        }

        public void Dispose()
        {
            // Some tests kill the broker themselves, and Kill on a process that has exited throws,
            // hence the check.
            if (!broker.HasExited) broker.Kill();
            broker.WaitForExit(5000);
            broker.Dispose();
            // Removes the config file together with its folder.
            Directory.Delete(folder, true);
        }
    }
}
