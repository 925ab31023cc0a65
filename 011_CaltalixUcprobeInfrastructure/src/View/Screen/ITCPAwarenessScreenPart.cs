namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using Caltalix.Ucprobe.Infrastructure.Model;

    /// <summary>
    /// A part of a TCP/IP awareness screen.
    /// </summary>
    public interface ITCPAwarenessScreenPart
    {
        Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart { get; }
    }
}
