// Test helper: a tiny HTTP/1.1 server on 127.0.0.1 (one request per connection) under the AI
// engine stand-ins and the product-image file server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace KPos.Tests.Ai.Engines
{
    public sealed class LoopbackHttp : IDisposable
    {
        /// <summary>
        /// The handler gets the method, the percent-decoded path without its query string, and the
        /// body as UTF-8 text. It returns the status, the content type and the body bytes.
        /// </summary>
        public delegate (int status, string type, byte[] body) Handler(string method, string path, string body);

        private readonly TcpListener _listener;
        private readonly Handler _handler;

        public int Port { get; }

        /// <summary>port 0 takes a free port.</summary>
        public LoopbackHttp(int port, Handler handler)
        {
            _handler = handler;
            _listener = new TcpListener(IPAddress.Loopback, port);
            // ReuseAddress lets a fixed port such as 5567 or 3000 be bound again right after an
            // earlier test's listener stopped, while its old sockets still linger.
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            // With port 0, the port the OS picked is only known after Start.
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            // A background thread, so an open listener never keeps the test process alive.
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                // Each connection is served on the pool, so one slow client never holds up the
                // next accept.
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                stream.ReadTimeout = 10000;
                var head = new StringBuilder();
                // The head is read byte by byte so that no body bytes are consumed past the blank
                // line. Each byte becomes one char, and only the body is decoded as UTF-8.
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    var b = stream.ReadByte();
                    // If the peer closes before the head ends, the connection is dropped without a
                    // reply.
                    if (b < 0) return;
                    head.Append((char)b);
                }
                var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                var first = lines[0].Split(' ');
                int length = 0;
                foreach (var line in lines)
                {
                    var lower = line.ToLowerInvariant();
                    // 15 is the length of "content-length:". Without this header the body is taken
                    // as empty.
                    if (lower.StartsWith("content-length:")) length = int.Parse(line.Substring(15).Trim());
                    // A client that sent Expect: 100-continue holds its body back until it sees
                    // this interim reply.
                    if (lower.StartsWith("expect:") && lower.Contains("100-continue")) Write(stream, Utf8("HTTP/1.1 100 Continue\r\n\r\n"));
                }
                var body = new byte[length];
                for (int read = 0; read < length;)
                {
                    var n = stream.Read(body, read, length - read);
                    // If the peer closes before the full body arrives, no reply is sent.
                    if (n <= 0) return;
                    read += n;
                }
                (int status, string type, byte[] data) answer;
                try { answer = _handler(first[0], Uri.UnescapeDataString(first[1].Split('?')[0]), Encoding.UTF8.GetString(body)); }
                catch (Exception e) { answer = (500, "text/plain", Utf8(e.Message)); }
                // The reason phrase is arbitrary; clients go by the code. Connection: close
                // matches one request per connection.
                Write(stream, Utf8($"HTTP/1.1 {answer.status} X\r\nContent-Type: {answer.type}\r\nContent-Length: {answer.data.Length}\r\nConnection: close\r\n\r\n"));
                Write(stream, answer.data);
            }
        }

        private static void Write(Stream stream, byte[] data) => stream.Write(data, 0, data.Length);

        public void Dispose() => _listener.Stop();
    }
}
