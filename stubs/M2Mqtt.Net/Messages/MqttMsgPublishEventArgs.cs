// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgPublishEventArgs.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    /// <summary>
    /// A message the broker delivered on a subscribed topic.
    /// </summary>
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message, bool dupFlag, byte qosLevel, bool retain)
        {
            Topic = topic;
            Message = message;
            DupFlag = dupFlag;
            QosLevel = qosLevel;
            Retain = retain;
        }

        public string Topic { get; private set; }

        public byte[] Message { get; private set; }

        public bool DupFlag { get; private set; }

        public byte QosLevel { get; private set; }

        public bool Retain { get; private set; }
    }
}
