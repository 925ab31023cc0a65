// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgPublishedEventArgs.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishedEventArgs : EventArgs
    {
        public MqttMsgPublishedEventArgs(ushort messageId, bool isPublished)
        {
            MessageId = messageId;
            IsPublished = isPublished;
        }

        public ushort MessageId { get; private set; }

        public bool IsPublished { get; private set; }
    }
}
