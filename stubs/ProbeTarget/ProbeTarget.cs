// Stand-in for the embedded target board: the probe-protocol module that a target's firmware runs
// to answer the host's TCP/IP (UDP) link. Not a real device; it serves a memory image the caller fills.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ProbeTarget
{
    /// <summary>
    /// Answers probe-protocol frames on 127.0.0.1 from Memory, a little-endian image starting at
    /// BaseAddress. Frames: "uCPr", 2-byte data-section length, 2 padding bytes, 2-byte format,
    /// payload, checksum byte (low 8 bits of the sum of bytes 4.. before the footer) and '/'.
    /// A read whose reply would pass MaxTxSize is refused, as the target's buffer is that size.
    /// </summary>
    public sealed class ProbeTarget : IDisposable
    {
        private const ushort FmtQuery = 0x0001, FmtRead = 0x0002, FmtWrite = 0x0003, FmtResponse = 0x8000;
        private const byte StatusOk = 0x01, StatusUnknownRequest = 0xF9, StatusQueryNotSupported = 0xFC, StatusTxPacketTooLarge = 0xFD, StatusFail = 0xFF;
        private const ushort QueryMaxRx = 0x0101, QueryMaxTx = 0x0102, QueryEndianness = 0x0201, QueryVersion = 0x1002;

        private readonly UdpClient _socket;
        private readonly Thread _thread;

        public ProbeTarget(uint baseAddress, int memorySize)
        {
            BaseAddress = baseAddress;
            Memory = new byte[memorySize];
            MaxRxSize = 256;
            MaxTxSize = 256;
            Version = 410;
            _socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            _thread = new Thread(Serve) { IsBackground = true, Name = "ProbeTarget" };
            _thread.Start();
        }

        public uint BaseAddress { get; private set; }
        public byte[] Memory { get; private set; }
        public int MaxRxSize { get; set; }
        public int MaxTxSize { get; set; }
        public int Version { get; set; }
        public int Port { get { return ((IPEndPoint)_socket.Client.LocalEndPoint).Port; } }

        public void Dispose()
        {
            _socket.Close();
            _thread.Join(1000);
        }

        private void Serve()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] request;
                try { request = _socket.Receive(ref from); }
                catch (SocketException) { continue; }      // e.g. an ICMP error from a former peer
                catch (ObjectDisposedException) { return; }
                var response = Answer(request);
                if (response != null)
                {
                    try { _socket.Send(response, response.Length, from); }
                    catch (ObjectDisposedException) { return; }
                }
            }
        }

        /// <summary>Null for a frame that is not one (wrong delimiters, length or end byte).</summary>
        private byte[] Answer(byte[] rq)
        {
            if (rq.Length < 12 || rq[0] != 0x75 || rq[1] != 0x43 || rq[2] != 0x50 || rq[3] != 0x72 || rq[rq.Length - 1] != 0x2f
                || U16(rq, 4) != rq.Length - 10)
            {
                return null;
            }
            var format = U16(rq, 8);
            switch (format)
            {
                case FmtQuery:
                    int value;
                    switch (U16(rq, 10))
                    {
                        case QueryMaxRx: value = MaxRxSize; break;
                        case QueryMaxTx: value = MaxTxSize; break;
                        case QueryEndianness: value = 0x12345678; break;
                        case QueryVersion: value = Version; break;
                        default: return Frame(format, StatusQueryNotSupported, new byte[0]);
                    }
                    return Frame(format, StatusOk, BitConverter.GetBytes(value));
                case FmtRead:
                case FmtWrite:
                    var count = U16(rq, 10);
                    var offset = (long)BitConverter.ToUInt32(rq, 12) - BaseAddress;
                    if (offset < 0 || offset + count > Memory.Length || (format == FmtWrite && rq.Length - 18 < count))
                    {
                        return Frame(format, StatusFail, new byte[0]);
                    }
                    if (format == FmtWrite)
                    {
                        Array.Copy(rq, 16, Memory, offset, count);
                        return Frame(format, StatusOk, new byte[0]);
                    }
                    if (14 + count > MaxTxSize)
                    {
                        return Frame(format, StatusTxPacketTooLarge, new byte[0]);
                    }
                    var data = new byte[count];
                    Array.Copy(Memory, offset, data, 0, count);
                    return Frame(format, StatusOk, data);
                default:
                    return Frame(format, StatusUnknownRequest, new byte[0]);
            }
        }

        /// <summary>Response: format | 0x8000, status, modifier (none), data.</summary>
        private static byte[] Frame(ushort format, byte status, byte[] data)
        {
            var frame = new byte[8 + 4 + data.Length + 2];
            frame[0] = 0x75; frame[1] = 0x43; frame[2] = 0x50; frame[3] = 0x72;
            BitConverter.GetBytes((ushort)(4 + data.Length)).CopyTo(frame, 4);
            BitConverter.GetBytes((ushort)(format | FmtResponse)).CopyTo(frame, 8);
            frame[10] = status;
            data.CopyTo(frame, 12);
            var sum = 0;
            for (var i = 4; i < frame.Length - 2; i++)
            {
                sum += frame[i];
            }
            frame[frame.Length - 2] = (byte)sum;
            frame[frame.Length - 1] = 0x2f;
            return frame;
        }

        private static ushort U16(byte[] b, int at)
        {
            return BitConverter.ToUInt16(b, at);
        }
    }
}
