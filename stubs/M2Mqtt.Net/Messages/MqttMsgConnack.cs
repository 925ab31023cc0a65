// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgConnack.
namespace uPLibrary.Networking.M2Mqtt.Messages
{
    /// <summary>
    /// The broker's answer to CONNECT; the constants are MQTT 3.1.1's return codes.
    /// </summary>
    public class MqttMsgConnack : MqttMsgBase
    {
        public const byte CONN_ACCEPTED = 0x00;
        public const byte CONN_REFUSED_PROT_VERS = 0x01;
        public const byte CONN_REFUSED_IDENT_REJECTED = 0x02;
        public const byte CONN_REFUSED_SERVER_UNAVAILABLE = 0x03;
        public const byte CONN_REFUSED_USERNAME_PASSWORD = 0x04;
        public const byte CONN_REFUSED_NOT_AUTHORIZED = 0x05;
    }
}
