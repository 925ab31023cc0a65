// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgSubscribedEventArgs.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgSubscribedEventArgs : EventArgs
    {
        public MqttMsgSubscribedEventArgs(ushort messageId, byte[] grantedQosLevels)
        {
            MessageId = messageId;
            GrantedQoSLevels = grantedQosLevels;
        }

        public ushort MessageId { get; private set; }

        public byte[] GrantedQoSLevels { get; private set; }
    }
}
