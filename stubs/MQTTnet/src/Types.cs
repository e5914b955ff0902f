// Stands in for the MQTTnet 4.x client API (factory, builders, options, messages, event args,
// enums): only the members Km_ProxyBalance calls. The wire work is in MqttClient.cs/MqttTcpChannel.cs.
using System;
using System.Text;

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion { Unknown = 0, V310 = 3, V311 = 4, V500 = 5 }
}

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel { AtMostOnce = 0, AtLeastOnce = 1, ExactlyOnce = 2 }
}

namespace MQTTnet
{
    using MQTTnet.Client;
    using MQTTnet.Protocol;

    public class MqttFactory
    {
        public IMqttClient CreateMqttClient() { return new MqttClient(); }
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public ArraySegment<byte> PayloadSegment { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public bool Retain { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage _m = new MqttApplicationMessage { PayloadSegment = new ArraySegment<byte>(new byte[0]) };
        public MqttApplicationMessageBuilder WithTopic(string topic) { _m.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(string payload) { _m.PayloadSegment = new ArraySegment<byte>(Encoding.UTF8.GetBytes(payload ?? "")); return this; }
        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel q) { _m.QualityOfServiceLevel = q; return this; }
        public MqttApplicationMessageBuilder WithRetainFlag(bool retain = true) { _m.Retain = retain; return this; }
        /// <summary>
        /// Build returns the same message object on every call, so With… calls after Build change
        /// messages already built. MQTTnet's builder makes a new message on each Build.
        /// </summary>
        public MqttApplicationMessage Build() { return _m; }
    }
}

namespace MQTTnet.Client
{
    using MQTTnet.Formatter;
    using MQTTnet.Protocol;

    public class MqttClientOptions
    {
        public string Server { get; set; }
        public int Port { get; set; } = 1883;
        public string ClientId { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Defaults to V500 here. MQTTnet 4 options default to V311.
        /// </summary>
        public MqttProtocolVersion ProtocolVersion { get; set; } = MqttProtocolVersion.V500;
        public string UserName { get; set; }
        public string Password { get; set; }
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _o = new MqttClientOptions();
        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null) { _o.Server = server; _o.Port = port ?? 1883; return this; }
        public MqttClientOptionsBuilder WithClientId(string id) { _o.ClientId = id; return this; }
        public MqttClientOptionsBuilder WithProtocolVersion(MqttProtocolVersion v) { _o.ProtocolVersion = v; return this; }
        public MqttClientOptionsBuilder WithCredentials(string user, string password) { _o.UserName = user; _o.Password = password; return this; }
        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan period) { _o.KeepAlivePeriod = period; return this; }
        public MqttClientOptions Build() { return _o; }
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
    }

    public class MqttClientSubscribeOptions
    {
        public System.Collections.Generic.List<MqttTopicFilter> TopicFilters { get; } = new System.Collections.Generic.List<MqttTopicFilter>();
    }

    public class MqttClientSubscribeOptionsBuilder
    {
        private readonly MqttClientSubscribeOptions _o = new MqttClientSubscribeOptions();
        public MqttClientSubscribeOptionsBuilder WithTopicFilter(string topic, MqttQualityOfServiceLevel qos = MqttQualityOfServiceLevel.AtMostOnce)
        { _o.TopicFilters.Add(new MqttTopicFilter { Topic = topic, QualityOfServiceLevel = qos }); return this; }
        public MqttClientSubscribeOptions Build() { return _o; }
    }

    public class MqttClientConnectedEventArgs : EventArgs { }

    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage m) { ApplicationMessage = m; }
        public MqttApplicationMessage ApplicationMessage { get; }
    }
}
