// Stand-in for uPLibrary.Networking.M2Mqtt.MqttClient: a small MQTT 3.1.1 client over TCP, or
// TLS when secure, with the members the cloud target calls.
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

        public delegate void MqttMsgPublishedEventHandler(object sender, MqttMsgPublishedEventArgs e);

        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

        public delegate void MqttMsgSubscribedEventHandler(object sender, MqttMsgSubscribedEventArgs e);

        public delegate void MqttMsgUnsubscribedEventHandler(object sender, MqttMsgUnsubscribedEventArgs e);

        // MQTT 3.1.1 control packet types (high nibble of the fixed header).
        private const byte CONNECT = 1;
        private const byte CONNACK = 2;
        private const byte PUBLISH = 3;
        private const byte PUBACK = 4;
        private const byte SUBSCRIBE = 8;
        private const byte SUBACK = 9;
        private const byte UNSUBSCRIBE = 10;
        private const byte UNSUBACK = 11;
        private const byte PINGREQ = 12;
        private const byte DISCONNECT = 14;

        /// <summary>
        /// How long Connect waits for the broker's CONNACK.
        /// </summary>
        private const int ConnackTimeoutMs = 30000;

        private readonly string brokerHostName;
        private readonly int brokerPort;
        private readonly bool secure;
        private readonly MqttSslProtocols sslProtocol;
        private readonly RemoteCertificateValidationCallback remoteCertificateCallback;
        private readonly LocalCertificateSelectionCallback localCertificateCallback;
        private readonly object sync = new object();

        private TcpClient tcpClient;
        private Stream stream;
        private Timer keepAliveTimer;
        private int lastMessageId;

        public MqttClient(string brokerHostName, int brokerPort, bool secure, MqttSslProtocols sslProtocol,
            RemoteCertificateValidationCallback userCertificateValidationCallback,
            LocalCertificateSelectionCallback userCertificateSelectionCallback)
        {
            this.brokerHostName = brokerHostName;
            this.brokerPort = brokerPort;
            this.secure = secure;
            this.sslProtocol = sslProtocol;
            remoteCertificateCallback = userCertificateValidationCallback;
            localCertificateCallback = userCertificateSelectionCallback;
        }

        public event ConnectionClosedEventHandler ConnectionClosed;

        public event MqttMsgPublishedEventHandler MqttMsgPublished;

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        public event MqttMsgSubscribedEventHandler MqttMsgSubscribed;

        public event MqttMsgUnsubscribedEventHandler MqttMsgUnsubscribed;

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Opens the connection, sends CONNECT and returns the CONNACK return code. Only on
        /// CONN_ACCEPTED does the client stay connected, receive messages and send keep-alive pings.
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel,
            bool willFlag, string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            // Socket and TLS failures here reach the caller as SocketException or
            // AuthenticationException, whereas the library wraps a failed connection in its own
            // MqttConnectionException.
            tcpClient = new TcpClient();
            tcpClient.Connect(brokerHostName, brokerPort);
            stream = tcpClient.GetStream();
            if (secure)
            {
                var ssl = new SslStream(stream, false, remoteCertificateCallback, localCertificateCallback);
                ssl.AuthenticateAsClient(brokerHostName, null, ToSslProtocols(sslProtocol), false);
                stream = ssl;
            }

            var body = new MemoryStream();
            WriteString(body, "MQTT");
            body.WriteByte(4); // protocol level of MQTT 3.1.1
            byte flags = 0;
            if (username != null) flags |= 0x80;
            if (password != null) flags |= 0x40;
            if (willFlag) flags |= (byte)(0x04 | (willQosLevel << 3) | (willRetain ? 0x20 : 0));
            if (cleanSession) flags |= 0x02;
            body.WriteByte(flags);
            body.WriteByte((byte)(keepAlivePeriod >> 8));
            body.WriteByte((byte)keepAlivePeriod);
            WriteString(body, clientId);
            if (willFlag)
            {
                WriteString(body, willTopic);
                WriteString(body, willMessage);
            }
            if (username != null) WriteString(body, username);
            if (password != null) WriteString(body, password);
            Send(CONNECT << 4, body.ToArray());

            tcpClient.ReceiveTimeout = ConnackTimeoutMs;
            byte header;
            byte[] connack = ReadPacket(out header);
            if (connack == null || header >> 4 != CONNACK || connack.Length < 2)
            {
                Close();
                throw new IOException("The broker did not answer the connection request.");
            }
            tcpClient.ReceiveTimeout = 0;

            byte returnCode = connack[1];
            if (returnCode != MqttMsgConnack.CONN_ACCEPTED)
            {
                Close();
                return returnCode;
            }

            IsConnected = true;
            new Thread(ReceiveLoop) { IsBackground = true, Name = "MQTT receive" }.Start();
            if (keepAlivePeriod > 0)
                keepAliveTimer = new Timer(o => SendPing(), null, keepAlivePeriod * 1000, keepAlivePeriod * 1000);
            return returnCode;
        }

        public void Disconnect()
        {
            try
            {
                Send(DISCONNECT << 4, new byte[0]);
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Subscribes to the topics with one QoS level each; returns the SUBSCRIBE message id.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            if (topics.Length != qosLevels.Length)
                throw new ArgumentException("Each topic needs one QoS level.", nameof(qosLevels));
            ushort id = NextMessageId();
            var body = new MemoryStream();
            WriteId(body, id);
            for (int i = 0; i < topics.Length; i++)
            {
                WriteString(body, topics[i]);
                body.WriteByte(qosLevels[i]);
            }
            Send(SUBSCRIBE << 4 | 0x02, body.ToArray());
            return id;
        }

        public ushort Unsubscribe(string[] topics)
        {
            ushort id = NextMessageId();
            var body = new MemoryStream();
            WriteId(body, id);
            foreach (string topic in topics)
                WriteString(body, topic);
            Send(UNSUBSCRIBE << 4 | 0x02, body.ToArray());
            return id;
        }

        /// <summary>
        /// Publishes at QoS 0 without retain; MqttMsgPublished is raised once the message is sent.
        /// </summary>
        public ushort Publish(string topic, byte[] message)
        {
            ushort id = NextMessageId();
            var body = new MemoryStream();
            WriteString(body, topic);
            body.Write(message, 0, message.Length);
            Send(PUBLISH << 4, body.ToArray());
            MqttMsgPublished?.Invoke(this, new MqttMsgPublishedEventArgs(id, true));
            return id;
        }

        private void ReceiveLoop()
        {
            try
            {
                byte header;
                byte[] packet;
                while ((packet = ReadPacket(out header)) != null)
                {
                    switch (header >> 4)
                    {
                        case PUBLISH:
                            // Handlers run on this receive thread, so a slow handler holds up
                            // reading. The library raises its events from a separate dispatch
                            // thread.
                            OnPublishReceived(header, packet);
                            break;
                        case SUBACK:
                            var granted = new byte[packet.Length - 2];
                            Array.Copy(packet, 2, granted, 0, granted.Length);
                            MqttMsgSubscribed?.Invoke(this, new MqttMsgSubscribedEventArgs(ReadId(packet, 0), granted));
                            break;
                        case UNSUBACK:
                            MqttMsgUnsubscribed?.Invoke(this, new MqttMsgUnsubscribedEventArgs(ReadId(packet, 0)));
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                Close();
            }
        }

        private void OnPublishReceived(byte header, byte[] packet)
        {
            byte qos = (byte)((header >> 1) & 0x03);
            int topicLength = ReadId(packet, 0);
            string topic = Encoding.UTF8.GetString(packet, 2, topicLength);
            int offset = 2 + topicLength;
            // QoS 1 and QoS 2 both get a PUBACK here, while the library answers QoS 2 with PUBREC
            // and completes the exchange with PUBCOMP.
            if (qos > 0)
            {
                ushort id = ReadId(packet, offset);
                offset += 2;
                var ack = new MemoryStream();
                WriteId(ack, id);
                Send(PUBACK << 4, ack.ToArray());
            }
            var payload = new byte[packet.Length - offset];
            Array.Copy(packet, offset, payload, 0, payload.Length);
            MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(topic, payload, (header & 0x08) != 0, qos, (header & 0x01) != 0));
        }

        private void SendPing()
        {
            try
            {
                Send(PINGREQ << 4, new byte[0]);
            }
            catch (Exception)
            {
                Close();
            }
        }

        private void Close()
        {
            bool wasConnected;
            lock (sync)
            {
                wasConnected = IsConnected;
                IsConnected = false;
                keepAliveTimer?.Dispose();
                keepAliveTimer = null;
                stream?.Dispose();
                tcpClient?.Close();
            }
            if (wasConnected)
                ConnectionClosed?.Invoke(this, EventArgs.Empty);
        }

        private void Send(int header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte((byte)header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
            }
            while (length > 0);
            packet.Write(body, 0, body.Length);
            lock (sync)
            {
                if (stream == null)
                    throw new InvalidOperationException("The client is not connected.");
                packet.WriteTo(stream);
                stream.Flush();
            }
        }

        /// <summary>
        /// Reads one control packet and returns its body, or null when the broker closed the
        /// connection.
        /// </summary>
        private byte[] ReadPacket(out byte header)
        {
            header = 0;
            int first = stream.ReadByte();
            if (first < 0)
                return null;
            header = (byte)first;
            int length = 0;
            int multiplier = 1;
            int digit;
            do
            {
                digit = stream.ReadByte();
                if (digit < 0)
                    return null;
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            }
            while ((digit & 0x80) != 0);

            var body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return body;
        }

        private ushort NextMessageId()
        {
            int id = Interlocked.Increment(ref lastMessageId) % ushort.MaxValue;
            return (ushort)(id == 0 ? ushort.MaxValue : id);
        }

        private static void WriteString(Stream s, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WriteId(s, (ushort)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        private static void WriteId(Stream s, ushort value)
        {
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }

        private static ushort ReadId(byte[] buffer, int offset)
        {
            return (ushort)(buffer[offset] << 8 | buffer[offset + 1]);
        }

        private static SslProtocols ToSslProtocols(MqttSslProtocols protocol)
        {
            switch (protocol)
            {
                case MqttSslProtocols.SSLv3:
                    return SslProtocols.Ssl3;
                case MqttSslProtocols.TLSv1_0:
                    return SslProtocols.Tls;
                case MqttSslProtocols.TLSv1_1:
                    return SslProtocols.Tls11;
                case MqttSslProtocols.TLSv1_2:
                    return SslProtocols.Tls12;
                default:
                    return SslProtocols.None;
            }
        }
    }
}
