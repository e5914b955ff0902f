// Stands in for System.Web.Http.SelfHost (ASP.NET Web API Self-Host, not served for net48 here):
// HttpSelfHostConfiguration and HttpSelfHostServer. Requests arrive on an HttpListener, are turned
// into HttpRequestMessages and handed to the served Microsoft.AspNet.WebApi.Core HttpServer.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Routing;

namespace System.Web.Http.SelfHost
{
    public class HttpSelfHostConfiguration : HttpConfiguration
    {
        public HttpSelfHostConfiguration(string baseAddress) : this(new Uri(baseAddress)) { }

        public HttpSelfHostConfiguration(Uri baseAddress) : base(new HttpRouteCollection(baseAddress.AbsolutePath))
        {
            BaseAddress = baseAddress;
        }

        public Uri BaseAddress { get; }
    }

    public class HttpSelfHostServer : HttpServer
    {
        private readonly HttpSelfHostConfiguration _config;
        private HttpListener _listener;

        public HttpSelfHostServer(HttpSelfHostConfiguration configuration) : base(configuration)
        {
            _config = configuration;
        }

        public Task OpenAsync()
        {
            var prefix = _config.BaseAddress.GetLeftPart(UriPartial.Path);
            if (!prefix.EndsWith("/")) prefix += "/";
            // "localhost"/"+" style hosts are bound on every address, like the real self-host.
            prefix = prefix.Replace("://" + _config.BaseAddress.Host + ":", "://+:");
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(AcceptLoop);
            return Task.FromResult(0);
        }

        public Task CloseAsync()
        {
            try { _listener?.Stop(); _listener?.Close(); } catch (ObjectDisposedException) { }
            return Task.FromResult(0);
        }

        private async Task AcceptLoop()
        {
            var l = _listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch { return; }
                var _ = Task.Run(() => Handle(ctx));
            }
        }

        private async Task Handle(HttpListenerContext ctx)
        {
            try
            {
                var req = new HttpRequestMessage(new HttpMethod(ctx.Request.HttpMethod), ctx.Request.Url);
                var body = new MemoryStream();
                // The whole body is read with no size cap. The real self-host caps received
                // messages (64 KB by default).
                ctx.Request.InputStream.CopyTo(body);
                req.Content = new ByteArrayContent(body.ToArray());
                foreach (string name in ctx.Request.Headers)
                {
                    var value = ctx.Request.Headers[name];
                    if (!req.Headers.TryAddWithoutValidation(name, value))
                        req.Content.Headers.TryAddWithoutValidation(name, value);
                }
                var resp = await SendAsync(req, CancellationToken.None);
                ctx.Response.StatusCode = (int)resp.StatusCode;
                foreach (var h in resp.Headers)
                    ctx.Response.Headers[h.Key] = string.Join(",", h.Value);
                byte[] bytes = resp.Content == null ? new byte[0] : await resp.Content.ReadAsByteArrayAsync();
                if (resp.Content != null)
                    foreach (var h in resp.Content.Headers.Where(h => h.Key != "Content-Length"))
                        ctx.Response.Headers[h.Key] = string.Join(",", h.Value);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                var b = System.Text.Encoding.UTF8.GetBytes(ex.Message);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
            }
            finally { ctx.Response.Close(); }
        }
    }
}

namespace System.Web.Http.SelfHost.Channels
{
    /// <summary>How the host takes client credentials (the listener here takes none).</summary>
    public enum HttpBindingSecurityMode { None = 0, Transport = 1, TransportCredentialOnly = 2 }
}
