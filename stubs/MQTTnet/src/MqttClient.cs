// Stands in for MQTTnet 4.x IMqttClient/MqttClient: a small MQTT 5 client (CONNECT with
// credentials, PINGREQ keep-alive, SUBSCRIBE, PUBLISH out at QoS 0/1/2 and in up to QoS 2 with
// PUBACK/PUBREC/PUBREL/PUBCOMP, DISCONNECT) raising the three async events.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Diagnostics;
using MQTTnet.Implementations;
using MQTTnet.Protocol;

namespace MQTTnet.Client
{
    public interface IMqttClient : IDisposable
    {
        bool IsConnected { get; }
        event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;
        Task ConnectAsync(MqttClientOptions options, CancellationToken cancellationToken = default(CancellationToken));
        Task SubscribeAsync(MqttClientSubscribeOptions options, CancellationToken cancellationToken = default(CancellationToken));
        Task PublishAsync(MqttApplicationMessage message, CancellationToken cancellationToken = default(CancellationToken));
        Task DisconnectAsync();
    }

    public class MqttClient : IMqttClient
    {
        private MqttTcpChannel _ch;
        private Timer _ping;
        private int _packetId;
        private volatile bool _connected;

        public bool IsConnected => _connected;
        public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        public event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

        private ushort NextId() { return (ushort)(Interlocked.Increment(ref _packetId) % 65535 + 1); }

        /// <summary>
        /// The token is ignored, and a refused CONNECT throws IOException. MQTTnet honours
        /// cancellation and throws MqttConnectingFailedException.
        /// </summary>
        public Task ConnectAsync(MqttClientOptions o, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() =>
            {
                _ch = new MqttTcpChannel(o.Server, o.Port);
                var ms = new MemoryStream();
                MqttTcpChannel.WriteString(ms, "MQTT");
                ms.WriteByte((byte)o.ProtocolVersion);
                byte flags = 0x02;
                if (o.UserName != null) flags |= 0x80;
                if (o.Password != null) flags |= 0x40;
                ms.WriteByte(flags);
                int ka = (int)o.KeepAlivePeriod.TotalSeconds;
                ms.WriteByte((byte)(ka >> 8)); ms.WriteByte((byte)ka);
                if (o.ProtocolVersion == Formatter.MqttProtocolVersion.V500) ms.WriteByte(0); // no properties
                MqttTcpChannel.WriteString(ms, o.ClientId);
                if (o.UserName != null) MqttTcpChannel.WriteString(ms, o.UserName);
                if (o.Password != null) MqttTcpChannel.WriteString(ms, o.Password);
                _ch.Write(0x10, ms.ToArray());
                byte[] body;
                byte h = _ch.Read(out body);
                if ((h & 0xF0) != 0x20 || body.Length < 2 || body[1] != 0)
                {
                    _ch.Dispose();
                    throw new IOException("MQTT connect refused, reason " + (body.Length > 1 ? body[1] : -1));
                }
                _connected = true;
                if (ka > 0) _ping = new Timer(_ => Send(0xC0, new byte[0]), null, ka * 500, ka * 500);
                new Thread(ReadLoop) { IsBackground = true, Name = "mqtt-reader" }.Start();
                Raise(ConnectedAsync, new MqttClientConnectedEventArgs());
            });
        }

        /// <summary>
        /// Returns as soon as SUBSCRIBE is written, without waiting for SUBACK. MQTTnet waits for
        /// it and returns the result.
        /// </summary>
        public Task SubscribeAsync(MqttClientSubscribeOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            var ms = new MemoryStream();
            ushort id = NextId();
            ms.WriteByte((byte)(id >> 8)); ms.WriteByte((byte)id);
            ms.WriteByte(0); // no properties
            foreach (var f in options.TopicFilters)
            {
                MqttTcpChannel.WriteString(ms, f.Topic);
                ms.WriteByte((byte)f.QualityOfServiceLevel);
            }
            Send(0x82, ms.ToArray());
            return Task.FromResult(0);
        }

        /// <summary>
        /// Returns once the packet is written, even at QoS 1/2. MQTTnet waits for PUBACK or
        /// PUBCOMP.
        /// </summary>
        public Task PublishAsync(MqttApplicationMessage m, CancellationToken cancellationToken = default(CancellationToken))
        {
            var ms = new MemoryStream();
            MqttTcpChannel.WriteString(ms, m.Topic);
            if (m.QualityOfServiceLevel != MqttQualityOfServiceLevel.AtMostOnce)
            {
                ushort id = NextId();
                ms.WriteByte((byte)(id >> 8)); ms.WriteByte((byte)id);
            }
            ms.WriteByte(0); // no properties
            var p = m.PayloadSegment;
            if (p.Array != null) ms.Write(p.Array, p.Offset, p.Count);
            Send((byte)(0x30 | ((int)m.QualityOfServiceLevel << 1) | (m.Retain ? 1 : 0)), ms.ToArray());
            return Task.FromResult(0);
        }

        public Task DisconnectAsync()
        {
            if (_connected) Send(0xE0, new byte[] { 0, 0 });
            Close(null);
            return Task.FromResult(0);
        }

        private void Send(byte header, byte[] body)
        {
            try { _ch?.Write(header, body); }
            catch (Exception ex) { Close(ex); }
        }

        private void ReadLoop()
        {
            try
            {
                while (_connected)
                {
                    byte[] b;
                    byte h = _ch.Read(out b);
                    int type = h >> 4;
                    if (type == 3) OnPublish(h, b);
                    else if (type == 6) Send(0x70, new byte[] { b[0], b[1] }); // PUBREL -> PUBCOMP
                    else if (type == 5) Send(0x62, new byte[] { b[0], b[1] }); // PUBREC -> PUBREL
                    else if (type == 14) break;                               // server DISCONNECT
                }
                Close(null);
            }
            catch (Exception ex) { Close(ex); }
        }

        private void OnPublish(byte h, byte[] b)
        {
            int qos = (h >> 1) & 3, pos = 0;
            int tlen = (b[0] << 8) | b[1]; pos = 2;
            string topic = System.Text.Encoding.UTF8.GetString(b, pos, tlen); pos += tlen;
            byte id1 = 0, id2 = 0;
            if (qos > 0) { id1 = b[pos++]; id2 = b[pos++]; }
            int plen = MqttTcpChannel.ReadVarInt(b, ref pos); pos += plen;
            var payload = new byte[b.Length - pos];
            Array.Copy(b, pos, payload, 0, payload.Length);
            if (qos == 1) Send(0x40, new byte[] { id1, id2 });
            else if (qos == 2) Send(0x50, new byte[] { id1, id2 });
            var m = new MqttApplicationMessage { Topic = topic, PayloadSegment = new ArraySegment<byte>(payload), QualityOfServiceLevel = (MqttQualityOfServiceLevel)qos, Retain = (h & 1) != 0 };
            Raise(ApplicationMessageReceivedAsync, new MqttApplicationMessageReceivedEventArgs(m));
        }

        private void Close(Exception ex)
        {
            bool was = _connected;
            _connected = false;
            _ping?.Dispose();
            _ch?.Dispose();
            if (was) Raise(DisconnectedAsync, new MqttClientDisconnectedEventArgs { Exception = ex });
        }

        // Handlers may return null or throw: the reader keeps going either way.
        private static void Raise<T>(Func<T, Task> handler, T args)
        {
            if (handler == null) return;
            try { handler(args)?.Wait(); }
            catch (Exception ex) { MqttNetEventLogger.Log("handler failed: " + ex.Message); }
        }

        public void Dispose() { Close(null); }
    }
}
