// Stands in for MQTTnet's TCP transport: writes and reads whole MQTT control packets
// (fixed header + variable-length remaining length) on a TcpClient stream.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace MQTTnet.Implementations
{
    public class MqttTcpChannel : IDisposable
    {
        private readonly TcpClient _tcp;
        private readonly Stream _stream;
        private readonly object _writeLock = new object();

        public MqttTcpChannel(string host, int port)
        {
            _tcp = new TcpClient();
            _tcp.Connect(host, port);
            _stream = _tcp.GetStream();
        }

        public void Write(byte header, byte[] body)
        {
            var ms = new MemoryStream();
            ms.WriteByte(header);
            int len = body.Length;
            do { byte b = (byte)(len % 128); len /= 128; if (len > 0) b |= 0x80; ms.WriteByte(b); } while (len > 0);
            ms.Write(body, 0, body.Length);
            var all = ms.ToArray();
            lock (_writeLock) { _stream.Write(all, 0, all.Length); _stream.Flush(); }
        }

        /// <summary>Reads one packet; returns its first byte and fills body. Throws at end of stream.</summary>
        public byte Read(out byte[] body)
        {
            int header = _stream.ReadByte();
            if (header < 0) throw new EndOfStreamException("MQTT connection closed");
            int len = 0, mul = 1, b;
            do { b = _stream.ReadByte(); if (b < 0) throw new EndOfStreamException(); len += (b & 0x7F) * mul; mul *= 128; } while ((b & 0x80) != 0);
            body = new byte[len];
            int got = 0;
            while (got < len) { int n = _stream.Read(body, got, len - got); if (n <= 0) throw new EndOfStreamException(); got += n; }
            return (byte)header;
        }

        public static void WriteString(Stream s, string text)
        {
            var b = Encoding.UTF8.GetBytes(text ?? "");
            s.WriteByte((byte)(b.Length >> 8)); s.WriteByte((byte)b.Length); s.Write(b, 0, b.Length);
        }

        public static int ReadVarInt(byte[] buf, ref int pos)
        {
            int v = 0, mul = 1, b;
            do { b = buf[pos++]; v += (b & 0x7F) * mul; mul *= 128; } while ((b & 0x80) != 0);
            return v;
        }

        public void Dispose()
        {
            try { _tcp.Close(); } catch { }
        }
    }
}
