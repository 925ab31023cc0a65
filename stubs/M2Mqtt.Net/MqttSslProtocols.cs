// Stand-in for uPLibrary.Networking.M2Mqtt.MqttSslProtocols.
namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols
    {
        None,
        SSLv3,
        TLSv1_0,
        TLSv1_1,
        TLSv1_2
    }
}
