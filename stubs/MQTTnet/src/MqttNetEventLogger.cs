// Stands in for MQTTnet.Diagnostics' logger: the client reports handler failures here (Trace).
namespace MQTTnet.Diagnostics
{
    public static class MqttNetEventLogger
    {
        public static void Log(string message) { System.Diagnostics.Trace.WriteLine("MQTTnet: " + message); }
    }
}
