using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Screens
{
    /// <summary>
    /// A row of the TCP/IP socket table: the target's socket state and connection id, shown as
    /// text.
    /// </summary>
    public class TcpSocketTableTests
    {
        [Fact]
        public void AConnectedSocketOnConnectionZeroShowsIt()
        {
            // State 40 is NET_SOCK_STATE_CONN, read before the connection id, as the table does.
            var row = new Socket_Row { State_Type = "unsigned char", State_Size = 1, ConnID_Type = "short", ConnID_Size = 2 };
            row.State = new byte[] { 40 };
            row.ConnID = new byte[] { 0, 0 };

            Assert.Equal("0", row.ConnID_FormattedValue);
            Assert.Equal("CONN", row.State_FormattedValue);
        }
    }
}
