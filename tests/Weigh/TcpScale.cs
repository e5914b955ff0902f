using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace KPos.Tests.Weigh
{
    /// <summary>
    /// A scale behind a local TCP service (the vendor's connector program): it listens on the
    /// port the driver dials, keeps a load on the pan with zero and tare, and answers every
    /// request it is sent at once, in one segment (unless SplitPause or Silent is set). What it was
    /// sent is kept in Received.
    /// </summary>
    public abstract class TcpScale : IDisposable
    {
        readonly TcpListener listener;
        readonly List<Socket> clients = new List<Socket>();
        public readonly List<string> Received = new List<string>();
        public int Gross;          // grams on the pan
        public bool Stable = true;
        public int Zero, Tare, DrawerOpened;
        public int SplitPause;     // > 0: each reply goes in two segments this many ms apart
        public bool Silent;        // true: requests are taken but not answered
        protected int Net => Gross - Zero - Tare;

        protected TcpScale(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>The replies to what arrived in one read (one or more requests).</summary>
        protected abstract byte[] Answer(byte[] request);

        void Accept()
        {
            try
            {
                while (true)
                {
                    var s = listener.AcceptSocket();
                    s.NoDelay = true;
                    lock (clients) clients.Add(s);
                    new Thread(() => Serve(s)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { } // stopped
        }

        void Serve(Socket s)
        {
            var buf = new byte[4096];
            try
            {
                int n;
                while ((n = s.Receive(buf)) > 0)
                {
                    var request = new byte[n];
                    Array.Copy(buf, request, n);
                    byte[] reply;
                    lock (Received) reply = Answer(request);
                    if (Silent) continue;
                    if (SplitPause > 0)
                    {
                        s.Send(reply, reply.Length / 2, SocketFlags.None);
                        Thread.Sleep(SplitPause);
                        s.Send(reply, reply.Length / 2, reply.Length - reply.Length / 2, SocketFlags.None);
                    }
                    else s.Send(reply);
                }
            }
            catch (Exception) { } // closed
        }

        public string[] Requests() { lock (Received) return Received.ToArray(); }

        public void Dispose()
        {
            listener.Stop();
            lock (clients) foreach (var c in clients) c.Close();
        }
    }

    /// <summary>The DiBal CS1105 connector on 127.0.0.1:9090: text commands #XX# or #XX#arg#.</summary>
    public sealed class DiBalConnector : TcpScale
    {
        public DiBalConnector() : base(9090) { }

        protected override byte[] Answer(byte[] request)
        {
            var text = Encoding.ASCII.GetString(request);
            var reply = new StringBuilder();
            while (text.StartsWith("#"))
            {
                var parts = text.Split('#');
                var withArg = parts.Length > 1 && (parts[1] == "TS" || parts[1] == "LP");
                if (parts.Length < (withArg ? 4 : 3)) break;
                var cmd = withArg ? "#" + parts[1] + "#" + parts[2] + "#" : "#" + parts[1] + "#";
                text = text.Substring(cmd.Length);
                Received.Add(cmd);
                if (parts[1] == "WD") { reply.Append($"#1#{Net}#{(Stable ? 1 : 0)}#{Tare}#"); continue; }
                if (parts[1] == "WZ") { Zero = Gross; Tare = 0; }
                else if (parts[1] == "TS") Tare = int.Parse(parts[2]);
                else if (parts[1] == "CO") DrawerOpened++;
                reply.Append("#1#");
            }
            return Encoding.ASCII.GetBytes(reply.Length > 0 ? reply.ToString() : "#0#");
        }
    }

    /// <summary>The TaiHang ASC-L-Pos service on 127.0.0.1:1688: 02 '1' cmd 03 0D 0A.</summary>
    public sealed class TaiHangService : TcpScale
    {
        public TaiHangService() : base(1688) { }

        protected override byte[] Answer(byte[] request)
        {
            Received.Add(BitConverter.ToString(request));
            var cmd = request.Length >= 6 && request[0] == 0x02 && request[1] == '1' && request[3] == 0x03 ? (char)request[2] : '?';
            if (cmd == '2') { Zero = Gross; Tare = 0; }
            else if (cmd == '1') Tare = Gross - Zero;
            var body = cmd == '0' ? $"{Net / 1000m:0.000},0,0,{(Stable ? 1 : 0)},{Tare / 1000m:0.000}" : "";
            return Encoding.ASCII.GetBytes("\u00021" + cmd + body + "\u0003\r\n");
        }
    }
}
