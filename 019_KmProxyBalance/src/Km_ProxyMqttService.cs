/*
 * Keeps one shared MQTT client that connects to the broker at Km_ProxyParm.ProxyUrl on port 1883
 * over MQTT 5 with the password from Km_ProxyParm.ProxyPwd. It subscribes to this proxy's
 * "tripod/task/{ProxyId}" topic and passes each payload, decoded as UTF-8 text, to handlers of
 * ProxyMessge. ProxyServerTrans both opens and closes the connection, so Km_ProxyParm must be
 * filled in before it is called. mqttClient_SendMessage publishes through the same client and
 * drops messages while it is disconnected.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.SelfHost;
using System.Web.Http.SelfHost.Channels;
using System.Threading;
using System.Threading.Tasks;

using MQTTnet;
using MQTTnet.Client;

using MQTTnet.Implementations;
using MQTTnet.Diagnostics;

namespace Km_ProxyBalance
{
    public static class Km_ProxyMqttService
    {

        public static HttpSelfHostServer server;

        public static IMqttClient _mqttserver;

        public static Task _MqttTask;

        // 定义一个委托用于回调
        public delegate int AppMessageReceived(string text);

        public static event AppMessageReceived ProxyMessge;

        /// <summary>
        /// Works as a toggle. If a client exists and is connected, or status is false, it detaches
        /// the handlers, starts a disconnect and returns 0. Otherwise it builds a new client,
        /// blocks until the connect and the QoS 2 subscribe finish, and returns 1. For example,
        /// calling it with true while connected disconnects the client.
        /// </summary>
        public static int ProxyServerTrans(bool status)
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(Km_ProxyParm.ProxyUrl, 1883)
                .WithClientId(Guid.NewGuid().ToString())
                .WithProtocolVersion(MQTTnet.Formatter.MqttProtocolVersion.V500)
                .WithCredentials("proxyuser", Km_ProxyParm.ProxyPwd)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(60)) // KeepAlive设置，用于维持连接和检测连接是否存活
                .Build();

            if (_mqttserver != null)
            {
                if (_mqttserver.IsConnected || status == false)
                {
                    _mqttserver.ConnectedAsync -= mqttClient_ConnectedAsync;
                    _mqttserver.DisconnectedAsync -= mqttClient_DisconnectedAsync;
                    _mqttserver.ApplicationMessageReceivedAsync -= mqttClient_ApplicationMessageReceivedAsync;
                    // The disconnect is only started, not awaited, so a return of 0 does not mean
                    // the link is already closed.
                    _mqttserver.DisconnectAsync();
                    return 0;
                }
            }

            // Handlers are attached before connecting so the client raises its events to them from
            // the first connect.
            _mqttserver = new MqttFactory().CreateMqttClient();

            _mqttserver.ConnectedAsync += mqttClient_ConnectedAsync;
            _mqttserver.DisconnectedAsync += mqttClient_DisconnectedAsync;
            _mqttserver.ApplicationMessageReceivedAsync += mqttClient_ApplicationMessageReceivedAsync;
            _MqttTask = _mqttserver.ConnectAsync(options, CancellationToken.None); // Since 3.0.5 with CancellationToken

            // Blocks the caller. A failed connect is thrown here, inside an AggregateException, so
            // the subscribe is never reached.
            _MqttTask.Wait();

            // 连线成功后再订阅task，讯息到达mqttClient_ApplicationMessageReceivedAsync处理

            var topicFilter = new MqttClientSubscribeOptionsBuilder()
                .WithTopicFilter(string.Format("tripod/task/{0}", Km_ProxyParm.ProxyId), MQTTnet.Protocol.MqttQualityOfServiceLevel.ExactlyOnce)
                .Build();
            _mqttserver.SubscribeAsync(topicFilter, CancellationToken.None).Wait();

            return 1;
        }

        public static Task mqttClient_ConnectedAsync(MqttClientConnectedEventArgs arg)
        {
            return Task.FromResult(0);
        }

        public static Task mqttClient_DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
        {
            return Task.FromResult(0);
        }


        /// <summary>
        /// A payload segment with no array becomes an empty string. Only an exact match on this
        /// proxy's task topic is forwarded, and any value returned by the handler is ignored.
        /// </summary>
        public static Task mqttClient_ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs arg)
        {
            string topic = arg.ApplicationMessage.Topic;
            var payload = arg.ApplicationMessage.PayloadSegment;
            string json = payload.Array == null ? string.Empty : System.Text.Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count);

            // 收到task讯息通知订阅者
            if (topic == string.Format("tripod/task/{0}", Km_ProxyParm.ProxyId))
            {
                ProxyMessge(json);
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Heartbeats go out at QoS 0, and every other topic at QoS 1. None are retained.
        /// </summary>
        public static void mqttClient_SendMessage(string topic, string json)
        {
            var Qos = MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce;

            if (topic == "tripod/proxy/heartbeat")
            {
                Qos = MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce;
            }

            var message = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(json)
                .WithQualityOfServiceLevel(Qos)
                .WithRetainFlag(false)
                .Build();

            if (_mqttserver.IsConnected == false)
            {
                return;
            }
            // The publish is started but not awaited, so this method returns before delivery.
            _mqttserver.PublishAsync(message, CancellationToken.None);   // Since 3.0.5 with CancellationToken
        }
    }

    /// <summary>
    /// Static settings that are read whenever connect options and topic names are built.
    /// </summary>
    public class Km_ProxyParm
    {
        public static string ProxyId
        {
            set;
            get;
        }

        public static string ProxyUrl
        {
            set;
            get;
        }

        public static string ProxyPwd
        {
            set;
            get;
        }
    }
    
}
