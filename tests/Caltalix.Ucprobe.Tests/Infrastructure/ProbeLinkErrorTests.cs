using System.Net;
using System.Net.Sockets;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    /// <summary>
    /// The TCP/IP link casts a socket error's code straight to the probe exception's socket
    /// codes, so those must be the Winsock numbers.
    /// </summary>
    public class ProbeLinkErrorTests
    {
        [Fact]
        public void RefusedConnectionKeepsTheWinsockCode()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var error = Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
            Assert.Equal(ProbeCommunicationException.SocketErrorCodes.ConnectionRefused,
                (ProbeCommunicationException.SocketErrorCodes)error.ErrorCode);
        }
    }
}
