using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace KPos.Tests.Midevel
{
    /// <summary>
    /// An HTTP server on a free port of 127.0.0.1 for the stand-ins of the servers midevel talks
    /// to: each request (path, headers, body) is kept and answered by the given handler.
    /// </summary>
    public sealed class LocalHttp : IDisposable
    {
        public string Url { get; }
        public readonly List<(string Path, WebHeaderCollection Headers, string Body)> Requests = new List<(string, WebHeaderCollection, string)>();
        readonly HttpListener listener = new HttpListener();

        public LocalHttp(Func<string, string, string> handler)
        {
            // Binding port 0 lets the OS pick a free loopback port, which is released again so
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // Dispose closes the listener, which makes GetContext throw; that ends the
                    // thread.
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string path = ctx.Request.Url.PathAndQuery;
                    // Requests is filled on the listener thread, and every request is kept before
                    // the handler runs, even one that later gets a 500.
                    lock (Requests) Requests.Add((path, (WebHeaderCollection)ctx.Request.Headers, body));
                    string reply;
                    // A handler exception becomes a 500 reply whose body is the exception message.
                    try { reply = handler(path, body); ctx.Response.StatusCode = 200; }
                    catch (Exception ex) { reply = ex.Message; ctx.Response.StatusCode = 500; }
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    // Replies starting with "<" are sent as XML and all others as JSON.
                    ctx.Response.ContentType = reply.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Close(); }
    }
}
