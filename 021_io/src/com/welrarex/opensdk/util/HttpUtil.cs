/*
 * Sends JSON by HTTPS POST using a static Apache HttpClient setup built once in the static
 * constructor: a pooled connection manager and a request config with 45000 ms timeouts. Each
 * doPostSSL call builds a fresh client over that shared pool. Once setProxy has stored an address,
 * the client routes through the proxy. A reply with status 200 and a body comes back as a UTF-8
 * string. Other statuses or a missing body yield null, and transport failures become
 * WelrarexApiException OP00012001.
 */
using System;
using javax.net.ssl;
using org.apache.http.client.config;
using org.apache.http.entity;
using org.apache.http.impl.client;
using org.apache.http.impl.conn;
using java.lang;
using org.apache.http;
using org.apache.http.conn.ssl;
using org.apache.http.client.methods;
using org.apache.http.util;
using com.welrarex.opensdk.exception;
using org.slf4j;

namespace com.welrarex.opensdk.util
{
	public class HttpUtil : java.lang.Object {
		private static Logger logger;
		private static PoolingHttpClientConnectionManager connMgr;
		private static RequestConfig requestConfig;
		private const int MAX_TIMEOUT = 45000;
		private static string proxyIp;
		private static string proxyPort;
		private static bool isProxy;

		static HttpUtil ()
		{
			logger = LoggerFactory.getLogger (typeof (HttpUtil));
			proxyIp = "";
			proxyPort = "";
			isProxy = false;
			connMgr = new PoolingHttpClientConnectionManager ();
			// The per-route limit equals the total of 100, so a single host can take every pooled
			// connection.
			connMgr.setMaxTotal (100);
			connMgr.setDefaultMaxPerRoute (connMgr.getMaxTotal ());
			RequestConfig.Builder configBuilder = RequestConfig.custom ();
			configBuilder.setConnectTimeout (MAX_TIMEOUT);
			configBuilder.setSocketTimeout (MAX_TIMEOUT);
			configBuilder.setConnectionRequestTimeout (MAX_TIMEOUT);
			// Stale checking makes the pool test a reused connection before sending on it.
			configBuilder.setStaleConnectionCheckEnabled (true);
			requestConfig = configBuilder.build ();
		}

		public static string doPostSSL (string apiUrl, object json)
		{
			logger.debug ("SDK------开始发送请求,请求的地址为:\n {}", (object) apiUrl);
			HttpPost httpPost = new HttpPost (apiUrl);
			CloseableHttpResponse response = null;
			CloseableHttpClient httpClient;
			// proxyPort is parsed here, before the try, so a non-numeric port throws
			// NumberFormatException directly instead of the OP00012001 wrapper.
			if (getIsProxy ()) {
				HttpHost proxy = setProxyHttpClient (proxyIp, proxyPort);
				// This config adds the proxy to requestConfig, so the 45000 ms timeouts and stale
				// check also apply on the proxy path.
				RequestConfig proxyConfig = RequestConfig.copy (requestConfig).setProxy (proxy).build ();
				// setConnectionManagerShared(true) stops the close of this per-call client from
				// shutting down the static pool used by later calls.
				httpClient = HttpClients.custom ().setSSLSocketFactory (createSSLConnSocketFactory ()).setConnectionManager (connMgr).setDefaultRequestConfig (proxyConfig).setConnectionManagerShared (true).build ();
				httpPost.setConfig (proxyConfig);
			} else {
				httpClient = HttpClients.custom ().setSSLSocketFactory (createSSLConnSocketFactory ()).setConnectionManager (connMgr).setDefaultRequestConfig (requestConfig).setConnectionManagerShared (true).build ();
				httpPost.setConfig (requestConfig);
			}
			string result;
			try {
				// json is sent as its ToString() text, UTF-8 encoded and labelled
				// application/json, with fixed apiType and sdkVersion headers.
				StringEntity stringEntity = new StringEntity (json.ToString (), "UTF-8");
				stringEntity.setContentEncoding ("UTF-8");
				stringEntity.setContentType ("application/json");
				httpPost.setEntity (stringEntity);
				httpPost.setHeader ("apiType", "sdk");
				httpPost.setHeader ("sdkVersion", "1.1.8");
				response = httpClient.execute (httpPost);
				int statusCode = response.getStatusLine ().getStatusCode ();
				// The finally block still runs on these early null returns and consumes the
				// entity, so the connection goes back to the pool.
				if (statusCode != 200) {
					return null;
				}
				HttpEntity entity = response.getEntity ();
				if (entity == null) {
					return null;
				}
				result = EntityUtils.toString (entity, "utf-8");
			} catch (System.Exception) {
				logger.error ("errorCode:OP00012001; errorMsg:连接出错，请检查连接至该URL的网络环境 {}", (object) apiUrl);
				throw new WelrarexApiException ("OP00012001", "连接出错，请检查连接至该URL的网络环境:" + apiUrl);
			} finally {
				if (response != null) {
					try {
						EntityUtils.consume (response.getEntity ());
					} catch (java.io.IOException ex) {
						ex.printStackTrace ();
					}
				}
			}
			logger.debug ("SDK------返回的Json报文是:\n {}", (object) result);
			httpClient.Dispose ();
			return result;
		}

		public static bool getIsProxy ()
		{
			return isProxy;
		}

		public static HttpHost setProxyHttpClient (string proxyIp, string proxyPort)
		{
			int port = Integer.parseInt (proxyPort);
			HttpHost proxy = new HttpHost (proxyIp, port);
			return proxy;
		}

		/// <summary>
		/// A null KeyStore makes loadTrustMaterial use the platform's default trusted certificates.
		/// A new factory is built on each doPostSSL call.
		/// </summary>
		private static SSLConnectionSocketFactory createSSLConnSocketFactory ()
		{
			SSLConnectionSocketFactory sslsf;
			try {
				SSLContext sslContext = new SSLContextBuilder ().loadTrustMaterial ((java.security.KeyStore) null).build ();
				sslsf = new SSLConnectionSocketFactory (sslContext);
			} catch (System.Exception) {
				logger.error ("errorCode:OP00012002;errorMsg:初始化SSL安全连接失败");
				throw new WelrarexApiException ("OP00012002", "初始化SSL安全连接失败");
			}
			return sslsf;
		}

		/// <summary>
		/// The port is kept as a string and parsed only in doPostSSL. From this call on, every
		/// later request goes through the proxy.
		/// </summary>
		public static void setProxy (string proxyIp, string proxyPort)
		{
			HttpUtil.proxyIp = proxyIp;
			HttpUtil.proxyPort = proxyPort;
			isProxy = true;
		}
	}
}
