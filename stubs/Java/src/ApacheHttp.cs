// Stands in for the Apache HttpClient 4, commons-codec and slf4j members the SDK (021/022) calls:
// POST over HttpWebRequest with the configured timeouts/proxy, Base64/MD5 on .NET, logging to stderr.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace org.apache.http
{
    public class HttpHost : java.lang.Object
    {
        internal readonly string Host; internal readonly int Port;
        public HttpHost(string host, int port) { Host = host; Port = port; }
    }

    public interface HttpEntity { }

    public interface HttpResponse
    {
        StatusLine getStatusLine();
        HttpEntity getEntity();
    }

    public sealed class StatusLine : java.lang.Object
    {
        readonly int code;
        internal StatusLine(int code) { this.code = code; }
        public int getStatusCode() => code;
    }
}

namespace org.apache.http.entity
{
    public class StringEntity : java.lang.Object, HttpEntity
    {
        internal readonly byte[] Content; internal string ContentType, ContentEncoding;
        public StringEntity(string text, string charset) { Content = Encoding.GetEncoding(charset).GetBytes(text); ContentType = "text/plain; charset=" + charset; }
        public void setContentEncoding(string e) { ContentEncoding = e; }
        public void setContentType(string t) { ContentType = t; }
    }

    internal sealed class BytesEntity : java.lang.Object, HttpEntity
    {
        internal readonly byte[] Content; internal readonly string Charset;
        public BytesEntity(byte[] c, string charset) { Content = c; Charset = charset; }
    }
}

namespace org.apache.http.util
{
    public static class EntityUtils
    {
        public static string toString(HttpEntity e, string defaultCharset)
        {
            var b = (entity.BytesEntity)e;
            return Encoding.GetEncoding(b.Charset ?? defaultCharset).GetString(b.Content);
        }
        /// <summary>
        /// Does nothing, since the body is already read in full; HttpClient reads what is left of
        /// the stream and closes it.
        /// </summary>
        public static void consume(HttpEntity e) { }
    }
}

namespace org.apache.http.client.config
{
    public sealed class RequestConfig : java.lang.Object
    {
        internal int ConnectTimeout = -1, SocketTimeout = -1, ConnectionRequestTimeout = -1; internal HttpHost Proxy;
        public static Builder custom() => new Builder();
        public static Builder copy(RequestConfig config) => custom().setConnectTimeout(config.ConnectTimeout).setSocketTimeout(config.SocketTimeout).setConnectionRequestTimeout(config.ConnectionRequestTimeout).setProxy(config.Proxy);
        public sealed class Builder
        {
            readonly RequestConfig c = new RequestConfig();
            public Builder setConnectTimeout(int ms) { c.ConnectTimeout = ms; return this; }
            public Builder setSocketTimeout(int ms) { c.SocketTimeout = ms; return this; }
            public Builder setConnectionRequestTimeout(int ms) { c.ConnectionRequestTimeout = ms; return this; }
            /// <summary>
            /// Ignored in this stub; in HttpClient it turns the stale-connection check on or off.
            /// </summary>
            public Builder setStaleConnectionCheckEnabled(bool b) => this;
            public Builder setProxy(HttpHost p) { c.Proxy = p; return this; }
            public RequestConfig build() => new RequestConfig { ConnectTimeout = c.ConnectTimeout, SocketTimeout = c.SocketTimeout, ConnectionRequestTimeout = c.ConnectionRequestTimeout, Proxy = c.Proxy };
        }
    }
}

namespace org.apache.http.client.methods
{
    public interface HttpUriRequest { }

    public class HttpPost : java.lang.Object, HttpUriRequest
    {
        internal readonly string Uri; internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        internal entity.StringEntity Entity; internal config.RequestConfig Config;
        public HttpPost(string uri) { Uri = uri; }
        public void setHeader(string name, string value) { Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)); addHeader(name, value); }
        public void addHeader(string name, string value) => Headers.Add(new KeyValuePair<string, string>(name, value));
        public void setEntity(HttpEntity e) { Entity = (entity.StringEntity)e; }
        public void setConfig(config.RequestConfig c) { Config = c; }
    }

    public interface CloseableHttpResponse : HttpResponse, IDisposable { }

    internal sealed class Response : java.lang.Object, CloseableHttpResponse
    {
        readonly int code; readonly HttpEntity entity;
        public Response(int code, HttpEntity entity) { this.code = code; this.entity = entity; }
        public StatusLine getStatusLine() => new StatusLine(code);
        public HttpEntity getEntity() => entity;
        public void Dispose() { }
    }
}

namespace org.apache.http.conn.ssl
{
    /// <summary>TLS is done by HttpWebRequest with the platform's trust store.</summary>
    public class SSLConnectionSocketFactory : java.lang.Object { public SSLConnectionSocketFactory(javax.net.ssl.SSLContext c) { } }
    public class SSLContextBuilder : java.lang.Object
    {
        /// <summary>
        /// The key store is ignored here and the platform trust store decides, unlike HttpClient,
        /// which trusts the certificates in it.
        /// </summary>
        public SSLContextBuilder loadTrustMaterial(java.security.KeyStore ks) => this;
        public javax.net.ssl.SSLContext build() => new javax.net.ssl.SSLContext();
    }
    public static class SSLContexts { public static javax.net.ssl.SSLContext createDefault() => new javax.net.ssl.SSLContext(); }
}

namespace org.apache.http.impl.conn
{
    public class PoolingHttpClientConnectionManager : java.lang.Object
    {
        int max = 20;
        /// <summary>
        /// HttpClient caps only this pool; this raises the process-wide .NET connection limit and
        /// never lowers it.
        /// </summary>
        public void setMaxTotal(int n) { max = n; ServicePointManager.DefaultConnectionLimit = Math.Max(ServicePointManager.DefaultConnectionLimit, n); }
        public int getMaxTotal() => max;
        public void setDefaultMaxPerRoute(int n) { }
    }
}

namespace org.apache.http.impl.client
{
    using org.apache.http.client.methods;

    public static class HttpClients { public static HttpClientBuilder custom() => new HttpClientBuilder(); }

    public sealed class HttpClientBuilder
    {
        org.apache.http.client.config.RequestConfig config;
        public HttpClientBuilder setSSLSocketFactory(org.apache.http.conn.ssl.SSLConnectionSocketFactory f) => this;
        public HttpClientBuilder setConnectionManager(org.apache.http.impl.conn.PoolingHttpClientConnectionManager m) => this;
        public HttpClientBuilder setConnectionManagerShared(bool b) => this;
        public HttpClientBuilder setDefaultRequestConfig(org.apache.http.client.config.RequestConfig c) { config = c; return this; }
        public CloseableHttpClient build() => new CloseableHttpClient(config);
    }

    public sealed class CloseableHttpClient : java.lang.Object, IDisposable
    {
        readonly org.apache.http.client.config.RequestConfig defaults;
        internal CloseableHttpClient(org.apache.http.client.config.RequestConfig c) { defaults = c; }

        public CloseableHttpResponse execute(HttpUriRequest request)
        {
            var post = (HttpPost)request;
            var cfg = post.Config ?? defaults;
            var req = (HttpWebRequest)WebRequest.Create(post.Uri);
            req.Method = "POST";
            if (cfg != null)
            {
                // HttpWebRequest.Timeout bounds the whole request, not only the connect as in
                // HttpClient; 0 keeps the .NET default, where HttpClient waits without limit.
                if (cfg.ConnectTimeout > 0) req.Timeout = cfg.ConnectTimeout;
                if (cfg.SocketTimeout > 0) req.ReadWriteTimeout = cfg.SocketTimeout;
                if (cfg.Proxy != null) req.Proxy = new WebProxy(cfg.Proxy.Host, cfg.Proxy.Port);
            }
            foreach (var h in post.Headers)
            {
                if (string.Equals(h.Key, "Connection", StringComparison.OrdinalIgnoreCase)) req.KeepAlive = !string.Equals(h.Value, "Close", StringComparison.OrdinalIgnoreCase);
                else req.Headers[h.Key] = h.Value;
            }
            try
            {
                if (post.Entity != null)
                {
                    req.ContentType = post.Entity.ContentType;
                    if (post.Entity.ContentEncoding != null) req.Headers["Content-Encoding"] = post.Entity.ContentEncoding;
                    using (var s = req.GetRequestStream()) s.Write(post.Entity.Content, 0, post.Entity.Content.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r) { resp = r; }
                using (resp)
                using (var ms = new System.IO.MemoryStream())
                {
                    resp.GetResponseStream().CopyTo(ms);
                    string cs = string.IsNullOrEmpty(resp.CharacterSet) ? null : resp.CharacterSet;
                    return new Response((int)resp.StatusCode, new entity.BytesEntity(ms.ToArray(), cs));
                }
            }
            catch (WebException e) { throw new java.io.IOException(e.Message, e); }
        }

        public void Dispose() { }
    }
}

namespace org.apache.commons.codec.binary
{
    public static class Base64
    {
        public static byte[] decodeBase64(byte[] b) => decodeBase64(Encoding.ASCII.GetString(b));
        /// <summary>
        /// Throws FormatException on characters outside the Base64 alphabet; commons-codec skips
        /// them.
        /// </summary>
        public static byte[] decodeBase64(string s) => Convert.FromBase64String(s.Trim());
        public static byte[] encodeBase64(byte[] b) => Encoding.ASCII.GetBytes(Convert.ToBase64String(b));
        public static string encodeBase64String(byte[] b) => Convert.ToBase64String(b);
    }
}

namespace org.apache.commons.codec.digest
{
    public static class DigestUtils
    {
        public static string md5Hex(byte[] b)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(b)).Replace("-", "").ToLowerInvariant();
        }
    }
}

namespace org.slf4j
{
    public interface Logger
    {
        void debug(string format, params object[] args);
        void info(string format, params object[] args);
        void error(string format, params object[] args);
    }

    public static class LoggerFactory
    {
        public static Logger getLogger(java.lang.Class c) => new ConsoleLogger(c.getName());
        public static Logger getLogger(Type t) => new ConsoleLogger(t.FullName);
    }

    /// <summary>Writes info and error lines to stderr ({} placeholders filled in order); debug only when SLF4J_DEBUG is set.</summary>
    internal sealed class ConsoleLogger : Logger
    {
        readonly string name;
        static readonly bool debugOn = Environment.GetEnvironmentVariable("SLF4J_DEBUG") != null;
        public ConsoleLogger(string n) { name = n; }
        static string Fill(string format, object[] args)
        {
            var sb = new StringBuilder(); int a = 0, i = 0;
            while (i < format.Length)
            {
                if (i + 1 < format.Length && format[i] == '{' && format[i + 1] == '}' && a < args.Length) { sb.Append(java.lang.String.valueOf(args[a++])); i += 2; }
                else sb.Append(format[i++]);
            }
            return sb.ToString();
        }
        void Write(string level, string format, object[] args) => Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + name + " - " + Fill(format, args ?? new object[0]));
        public void debug(string format, params object[] args) { if (debugOn) Write("DEBUG", format, args); }
        public void info(string format, params object[] args) => Write("INFO", format, args);
        public void error(string format, params object[] args) => Write("ERROR", format, args);
    }
}
