// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgUnsubscribedEventArgs.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgUnsubscribedEventArgs : EventArgs
    {
        public MqttMsgUnsubscribedEventArgs(ushort messageId)
        {
            MessageId = messageId;
        }

        public ushort MessageId { get; private set; }
    }
}
