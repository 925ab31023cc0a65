// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgBase.
namespace uPLibrary.Networking.M2Mqtt.Messages
{
    /// <summary>
    /// Base of the MQTT messages; holds the protocol's QoS levels.
    /// </summary>
    public abstract class MqttMsgBase
    {
        public const byte QOS_LEVEL_AT_MOST_ONCE = 0x00;
        public const byte QOS_LEVEL_AT_LEAST_ONCE = 0x01;
        public const byte QOS_LEVEL_EXACTLY_ONCE = 0x02;
    }
}
