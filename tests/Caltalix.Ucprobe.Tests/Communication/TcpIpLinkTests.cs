/*
 * Runs the link that GenericTargetAPI builds from TCP/IP settings against a ProbeTarget board
 * listening on this machine. xUnit makes a new instance for each test, so each test gets its own
 * board and memory. A test seeds board.Memory, builds a link to board.Port with Link, opens it,
 * and then reads or writes symbols made by Symbol. Read and Write are only called after OpenTarget
 * has returned true. Dispose disposes the board.
 */
using System;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.GenericTarget.API;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Communication
{
    /// <summary>
    /// A TCP/IP workspace's link, the target the settings select, talking the probe protocol to the
    /// stand-in board on this machine.
    /// </summary>
    public class TcpIpLinkTests : IDisposable
    {
        /// <summary>
        /// Target address of board.Memory[0]. The tests reach Memory[n] through the address Ram +
        /// n, as the asserts on offsets 8 and 16 show.
        /// </summary>
        const uint Ram = 0x20000000;
        readonly ProbeTarget.ProbeTarget board = new ProbeTarget.ProbeTarget(Ram, 64);

        public TcpIpLinkTests()
        {
            // The status bar messages the link sends go through the application's aggregator.
            Definitions.EventAggregator = new DispatcherEventAggregator(new Microsoft.Practices.Prism.Events.EventAggregator());
        }

        /// <summary>
        /// The link the program makes for a workspace whose selected interface is TCP/IP.
        /// </summary>
        static GenericTargetAPI Link(int port)
        {
            // The TCPIPSettings go through the same settings selection the program uses. The port
            // is turned into invariant-culture text because RemotePort is a string.
            var link = new GenericTargetAPI();
            link.ConfigureTargetFromSettings(App.SymbolsDispatcherTests.Selecting(
                new TCPIPSettings { RemoteHost = "127.0.0.1", RemotePort = port.ToString(CultureInfo.InvariantCulture) }));
            return link;
        }

        static ProbeSymbol Symbol(uint address, int size)
        {
            // The address becomes uppercase hex without a prefix, so Ram gives "20000000". The
            // size is the number of bytes that are read or written.
            return new ProbeSymbol(size, address.ToString("X"), "unsigned int", SymbolsDefinitions.SymbolType.TargetSymbol);
        }

        [Fact]
        public void ReadsTwoSymbolsAndWritesOne()
        {
            // Both values are written in the host's byte order by BitConverter. The asserts decode
            // them with BitConverter too, so both sides agree.
            BitConverter.GetBytes(0xCAFEF00Du).CopyTo(board.Memory, 0);
            BitConverter.GetBytes((ushort)0x1234).CopyTo(board.Memory, 8);
            var link = Link(board.Port);
            CommCapabilities capabilities;
            // The capabilities are not checked; the test only needs the connection to open.
            Assert.True(link.OpenTarget(out capabilities));

            SymbolUpdate first, second;
            Assert.True(link.Read(Symbol(Ram, 4), out first));
            Assert.True(link.Read(Symbol(Ram + 8, 2), out second));
            Assert.Equal(0xCAFEF00Du, BitConverter.ToUInt32(first.GetOutput(), 0));
            Assert.Equal((ushort)0x1234, BitConverter.ToUInt16(second.GetOutput(), 0));

            // Offset 16 does not overlap the two values read above, so the write can be checked on
            // its own.
            var counter = Symbol(Ram + 16, 4);
            counter.WritableValue = BitConverter.GetBytes(77);
            Assert.True(link.Write(counter));
            // Write sent the bytes held in WritableValue to Ram + 16, and the board stored them at
            // Memory[16].
            Assert.Equal(77, BitConverter.ToInt32(board.Memory, 16));
            link.CloseTarget();
        }

        [Fact]
        public void ASymbolLargerThanTheTargetsReplyIsReadInPieces()
        {
            // 24-byte replies leave 10 data bytes each: 25 bytes come as 10 + 10 + 5.
            board.MaxTxSize = 24;
            // Memory gets the bytes 1 to 25, so a piece that is missing, repeated or out of order
            // would show up as wrong bytes.
            for (var i = 0; i < 25; i++) board.Memory[i] = (byte)(i + 1);
            var link = Link(board.Port);
            CommCapabilities capabilities;
            Assert.True(link.OpenTarget(out capabilities));

            SymbolUpdate update;
            Assert.True(link.Read(Symbol(Ram, 25), out update));
            // All 25 bytes must come back in order, joined from the three replies.
            Assert.Equal(board.Memory.Take(25), update.GetOutput());
            link.CloseTarget();
        }

        [Fact]
        public void RefusedConnectionRaisesAProbeCommunicationError()
        {
            // The port is taken before the board is disposed, so nothing listens on it when the
            // link connects.
            var port = board.Port;
            board.Dispose();
            var link = Link(port);
            CommCapabilities capabilities;
            var error = Assert.Throws<ProbeCommunicationException>(() => link.OpenTarget(out capabilities));
            // The error code and the text hint are both part of what the link reports for a
            // refused connection.
            Assert.Equal(ProbeCommunicationException.SocketErrorCodes.ConnectionRefused, error.ErrorCode);
            Assert.Equal("Connection Refused", error.ExceptionErrorHint);
        }

        public void Dispose()
        {
            board.Dispose();
        }
    }
}
