/*
 * Wraps a remote gateway API as a process-wide singleton. A getInstance overload checks the app id
 * and secret, stores them and any hex-decoded SM2 keys in static fields, and raises the encryption
 * and signing flags. call builds the request through WelrarexUtil, puts the stored domain in front
 * of the path, and picks one of four modes from those flags: encrypt and sign, encrypt only, sign
 * only, or plain JSON. Every mode posts its body through doPostSSL, which adds a header that
 * getAesData derives from the body. All state is static, so timeout, proxy and key changes reach
 * every later call.
 */
namespace com.welrarex.opensdk
{
	public class WelrarexSdk : com.welrarex.opensdk.util.RSAUtil
	{
		private static org.slf4j.Logger logger = org.slf4j.LoggerFactory.getLogger(ikvm.@internal.ClassLiteral<WelrarexSdk>.Value);
		private static org.apache.http.client.config.RequestConfig requestConfig;
		private static string appId;
		private static string appSecret;
		/// <summary>
		/// appDPriK and openEPubK are the key pair that call and getCallBackJson hand to the
		/// encryption SM2 instance; they are set only together with ENCRY_SATE.
		/// </summary>
		private static byte[] appDPriK = null;
		private static byte[] openEPubK = null;
		/// <summary>
		/// appSPriK and openVPubK form the signing pair used with SIGN_SATE.
		/// </summary>
		private static byte[] appSPriK = null;
		private static byte[] openVPubK = null;
		/// <summary>
		/// ENCRY_SATE and SIGN_SATE together choose which of the four request paths call takes.
		/// </summary>
		private static java.lang.Boolean ENCRY_SATE = java.lang.Boolean.valueOf(false);
		private static java.lang.Boolean SIGN_SATE = java.lang.Boolean.valueOf(false);
		private static string DomainName = "https://open.bank-gateway.example/open-gate";
		/// <summary>
		/// Volatile so the double-checked locking in getInstance never hands out a reference before
		/// the constructor has finished.
		/// </summary>
		private static volatile WelrarexSdk instance = null;
		/// <summary>
		/// In milliseconds, as Apache HttpClient expects, so 120000 is two minutes; the static
		/// constructor builds requestConfig from it.
		/// </summary>
		private static int MAX_TIMEOUT = 120000;
		private static string proxyIp = "";
		private static string proxyPort = "";
		private static bool isProxy = false;

		private WelrarexSdk()
		{
		}

		/// <summary>
		/// A new client is built for each request, so timeout or proxy changes made between calls
		/// take effect on the next post. Returns null on any status other than 200 or on a reply
		/// with no entity. Any exception inside the try, including the OP00011015 one from
		/// getAesData, is logged and rethrown as OP00012001 with the URL attached.
		/// </summary>
		private static string doPostSSL(string url, object body)
		{
			org.apache.http.client.methods.HttpPost post = new org.apache.http.client.methods.HttpPost(url);
			org.apache.http.client.methods.CloseableHttpResponse response = null;
			org.apache.http.impl.client.CloseableHttpClient httpClient;
			// Proxy settings are copied onto a fresh config rather than written into
			// requestConfig, so the shared config stays proxy-free.
			if (getIsProxy())
			{
				// Called before the try, so a non-numeric port throws NumberFormatException from
				// Integer.parseInt without being wrapped.
				org.apache.http.HttpHost proxyHost = setProxyHttpClient(proxyIp, proxyPort);
				org.apache.http.client.config.RequestConfig config = org.apache.http.client.config.RequestConfig.copy(requestConfig).setProxy(proxyHost).build();
				httpClient = org.apache.http.impl.client.HttpClients.custom().setSSLSocketFactory(createSSLConnSocketFactory()).setDefaultRequestConfig(config).build();
				post.setConfig(config);
			}
			else
			{
				httpClient = org.apache.http.impl.client.HttpClients.custom().setSSLSocketFactory(createSSLConnSocketFactory()).setDefaultRequestConfig(requestConfig).build();
				post.setConfig(requestConfig);
			}
			try
			{
				org.apache.http.entity.StringEntity entity = new org.apache.http.entity.StringEntity(java.lang.Object.instancehelper_toString(body), "UTF-8");
				entity.setContentEncoding("UTF-8");
				entity.setContentType("application/json");
				// Header name and value both come from the body's own header block, so the body
				// must be JSON with header.appId, header.requestTime and header.requestId.
				java.util.HashMap map = getAesData(body);
				post.setHeader((string)map.@get("key"), (string)map.@get("value"));
				post.setEntity(entity);
				post.setHeader("apiType", "sdk");
				post.setHeader("sdkVersion", "1.1.8");
				post.addHeader("Connection", "Close");
				response = httpClient.execute(post);
				int statusCode = response.getStatusLine().getStatusCode();
				if (statusCode != 200)
				{
					return null;
				}
				org.apache.http.HttpEntity responseEntity = response.getEntity();
				if (responseEntity == null)
				{
					return null;
				}
				string result = org.apache.http.util.EntityUtils.toString(responseEntity, "utf-8");
				return result;
			}
			catch (System.Exception ex)
			{
				logger.error("errorCode:OP00012001;errorMsg:连接出错请检查连接至该URL的网络环境{},报错信息{}", (object)url, (object)ex);
				string errorCode = "OP00012001";
				string errorMsg = new java.lang.StringBuilder().append("errorMsg:连接出错请检查连接至该URL的网络环境:").append(url).append(",报错信息:").append((object)ex).toString();
				throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				// The response is drained and the client disposed only when execute returned a
				// response.
				if (response != null)
				{
					try
					{
						org.apache.http.util.EntityUtils.consume(response.getEntity());
						httpClient.Dispose();
					}
					catch (java.io.IOException e)
					{
						java.lang.Throwable.instancehelper_printStackTrace(e);
					}
				}
			}
		}

		public static bool getIsProxy()
		{
			return isProxy;
		}

		private static org.apache.http.HttpHost setProxyHttpClient(string host, string port)
		{
			int intPort = java.lang.Integer.parseInt(port);
			org.apache.http.HttpHost proxy = new org.apache.http.HttpHost(host, intPort);
			return proxy;
		}

		private static org.apache.http.conn.ssl.SSLConnectionSocketFactory createSSLConnSocketFactory()
		{
			org.apache.http.conn.ssl.SSLConnectionSocketFactory result;
			try
			{
				javax.net.ssl.SSLContext sslContext = org.apache.http.conn.ssl.SSLContexts.createDefault();
				result = new org.apache.http.conn.ssl.SSLConnectionSocketFactory(sslContext);
			}
			catch (System.Exception ex)
			{
				logger.error("errorCode:OP00012002;errorMsg:初始化SSL安全连接失败，报错信息:{}", ex);
				string errorCode = "OP00012002";
				string errorMsg = new java.lang.StringBuilder().append("初始化SSL安全连接失败，报错信息:").append((object)ex).toString();
				throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
			}
			return result;
		}

		/// <summary>
		/// Derives one extra HTTP header from the request JSON. The header name is the hex of the
		/// UTF-8 bytes of requestTime; for example, requestTime "12" gives "3132". The value is
		/// appId plus requestId, encrypted in ECB mode with the SM4 key from
		/// SymmetricKey.newInstance and hex-encoded, followed by the hex of that key. A 16-byte
		/// ciphertext and a 16-byte key give 32 + 32 = 64 hex characters. Any parse or encoding
		/// failure becomes OP00011015.
		/// </summary>
		private static java.util.HashMap getAesData(object body)
		{
			try
			{
				com.alibaba.fastjson.JSONObject jsonBody = com.alibaba.fastjson.JSON.parseObject(java.lang.String.valueOf(body));
				com.alibaba.fastjson.JSONObject header = (com.alibaba.fastjson.JSONObject)jsonBody.@get("header");
				string appId = header.getString("appId");
				string requestTime = header.getString("requestTime");
				string requestId = header.getString("requestId");
				string key = io.soft.algorithm.util.Hex.encode(java.lang.String.instancehelper_getBytes(requestTime, "UTF-8"));
				string str = new java.lang.StringBuilder().append(java.lang.String.valueOf(java.lang.String.valueOf(appId))).append(requestId).toString();
				io.soft.algorithm.api.SymmetricKey prik = io.soft.algorithm.api.SymmetricKey.newInstance(io.soft.algorithm.api.SymmetricAlg.SM4, 128);
				// ECB works on 16-byte blocks. A 32-byte input gives remainder 0 and is encrypted
				// as is; a 4-byte input gives remainder 4 and is zero-padded to 16.
				int remainder = java.lang.String.instancehelper_getBytes(str, "UTF-8").Length % 16;
				byte[] ciphertext;
				if (remainder == 0)
				{
					ciphertext = prik.encryptECB(java.lang.String.instancehelper_getBytes(str, "UTF-8"), io.soft.algorithm.api.Padding.NoPadding);
				}
				else
				{
					ciphertext = prik.encryptECB(java.lang.String.instancehelper_getBytes(str, "UTF-8"), io.soft.algorithm.api.Padding.ZeroPadding);
				}
				string cipherHex = io.soft.algorithm.util.Hex.encode(ciphertext);
				string keyvalue = io.soft.algorithm.util.Hex.encode(prik.getValue());
				string value = new java.lang.StringBuilder().append(java.lang.String.valueOf(java.lang.String.valueOf(cipherHex))).append(keyvalue).toString();
				java.util.HashMap map = new java.util.HashMap();
				map.put("key", key);
				map.put("value", value);
				return map;
			}
			catch (System.Exception ex)
			{
				logger.error("{}", ex);
				string errorCode = "OP00011015";
				string errorMsg = "读取SDK调用格式异常，请检查调用编码";
				throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
			}
		}

		/// <summary>
		/// Static field initializers run first, so MAX_TIMEOUT already holds 120000 here and
		/// requestConfig exists before any request is sent.
		/// </summary>
		static WelrarexSdk()
		{
			setMAX_TIMEOUT(MAX_TIMEOUT);
		}

		public virtual void resetDomainName()
		{
			DomainName = "https://open.bank-gateway.example/open-gate";
		}

		public virtual void setDomainName(string domainName)
		{
			DomainName = domainName;
		}

		/// <summary>
		/// Only the singleton reference is dropped; keys, flags, appId and appSecret keep their
		/// values until a later getInstance overwrites them.
		/// </summary>
		public static void clear()
		{
			instance = null;
		}

		/// <summary>
		/// The first successful getInstance of any overload fixes the configuration. Later calls
		/// return the existing instance and ignore their arguments until clear runs. This overload
		/// stores no keys, so call uses the plain JSON path unless earlier keys and flags remain.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret)
		{
			if (instance == null)
			{
				lock (ikvm.@internal.ClassLiteral<WelrarexSdk>.Value)
				{
					if (instance == null)
					{
						// appId must be non-empty and appSecret exactly 36 characters long.
						if (java.lang.String.instancehelper_equals("", appId) || appId == null || appSecret == null || java.lang.String.instancehelper_equals("", appSecret) || java.lang.String.instancehelper_length(appSecret) != 36)
						{
							logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode = "OP00011005";
							string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
						}
						WelrarexSdk.appId = appId;
						WelrarexSdk.appSecret = appSecret;
						instance = new WelrarexSdk();
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Enables encryption only. The validation exception is thrown inside the try, so it is
		/// logged as OP00011005 but caught and rethrown as OP00011003, the same code a bad hex key
		/// produces.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, string openEPubK, string appDPriK)
		{
			if (instance == null)
			{
				lock (ikvm.@internal.ClassLiteral<WelrarexSdk>.Value)
				{
					if (instance == null)
					{
						try
						{
							if (java.lang.String.instancehelper_equals("", appId) || appId == null || java.lang.String.instancehelper_equals("", appDPriK) || appDPriK == null || java.lang.String.instancehelper_equals("", openEPubK) || openEPubK == null || appSecret == null || java.lang.String.instancehelper_equals("", appSecret) || java.lang.String.instancehelper_length(appSecret) != 36)
							{
								logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							// Fields are assigned before ENCRY_SATE, so a decode failure leaves
							// the flag unchanged; appId may already be overwritten.
							WelrarexSdk.openEPubK = io.soft.algorithm.util.Hex.decode(openEPubK);
							WelrarexSdk.appDPriK = io.soft.algorithm.util.Hex.decode(appDPriK);
							WelrarexSdk.appSecret = appSecret;
							ENCRY_SATE = java.lang.Boolean.valueOf(true);
							instance = new WelrarexSdk();
						}
						catch (System.Exception)
						{
							logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode = "OP00011003";
							string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
						}
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Enables both encryption and signing. openVPubK is decoded but is not part of the empty
		/// or null check above it.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, string openEPubK, string appDPriK, string openVPubK, string appSPriK)
		{
			if (instance == null)
			{
				lock (ikvm.@internal.ClassLiteral<WelrarexSdk>.Value)
				{
					if (instance == null)
					{
						try
						{
							if (java.lang.String.instancehelper_equals("", appId) || appId == null || java.lang.String.instancehelper_equals("", appSPriK) || appSPriK == null || java.lang.String.instancehelper_equals("", appDPriK) || appDPriK == null || java.lang.String.instancehelper_equals("", openEPubK) || openEPubK == null || appSecret == null || java.lang.String.instancehelper_equals("", appSecret) || java.lang.String.instancehelper_length(appSecret) != 36)
							{
								logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							WelrarexSdk.appSecret = appSecret;
							WelrarexSdk.openEPubK = io.soft.algorithm.util.Hex.decode(openEPubK);
							WelrarexSdk.appDPriK = io.soft.algorithm.util.Hex.decode(appDPriK);
							WelrarexSdk.openVPubK = io.soft.algorithm.util.Hex.decode(openVPubK);
							WelrarexSdk.appSPriK = io.soft.algorithm.util.Hex.decode(appSPriK);
							ENCRY_SATE = java.lang.Boolean.valueOf(true);
							SIGN_SATE = java.lang.Boolean.valueOf(true);
							instance = new WelrarexSdk();
						}
						catch (System.Exception)
						{
							logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode = "OP00011003";
							string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
						}
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Signing-only variant that takes its keys as StringBuilder values, checked by length
		/// rather than by comparing with an empty string.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, java.lang.StringBuilder openVPubK, java.lang.StringBuilder appSPriK)
		{
			if (instance == null)
			{
				lock (ikvm.@internal.ClassLiteral<WelrarexSdk>.Value)
				{
					if (instance == null)
					{
						try
						{
							if (java.lang.String.instancehelper_equals("", appId) || appId == null || appSPriK == null || appSPriK.length() == 0 || openVPubK == null || openVPubK.length() == 0 || appSecret == null || java.lang.String.instancehelper_equals("", appSecret) || java.lang.String.instancehelper_length(appSecret) != 36)
							{
								logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							WelrarexSdk.appSecret = appSecret;
							string openPubStr = openVPubK.toString();
							string appPriStr = appSPriK.toString();
							WelrarexSdk.openVPubK = io.soft.algorithm.util.Hex.decode(openPubStr);
							WelrarexSdk.appSPriK = io.soft.algorithm.util.Hex.decode(appPriStr);
							SIGN_SATE = java.lang.Boolean.valueOf(true);
							instance = new WelrarexSdk();
						}
						catch (System.Exception)
						{
							logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode = "OP00011003";
							string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
						}
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Clearing both pairs sends call down the plain JSON path; the same instance can go on
		/// being used.
		/// </summary>
		public virtual void cleanAllKeys()
		{
			appDPriK = null;
			openEPubK = null;
			appSPriK = null;
			openVPubK = null;
			ENCRY_SATE = java.lang.Boolean.valueOf(false);
			SIGN_SATE = java.lang.Boolean.valueOf(false);
		}

		/// <summary>
		/// With signing still on, call switches to the sign-only path.
		/// </summary>
		public virtual void cleanEncrKeys()
		{
			appDPriK = null;
			openEPubK = null;
			ENCRY_SATE = java.lang.Boolean.valueOf(false);
		}

		public virtual void cleanSignKeys()
		{
			appSPriK = null;
			openVPubK = null;
			SIGN_SATE = java.lang.Boolean.valueOf(false);
		}

		/// <summary>
		/// createRequest runs before checkUrl, so the request is prepared even if the path is then
		/// rejected. The checked path is appended to DomainName, and SM2 instances are built from
		/// the stored key bytes on each call. Each branch uses the matching WelrarexUtil routine to
		/// read the reply.
		/// </summary>
		public virtual WelrarexResponse call(string url, WelrarexRequest welrarexRequest, string version)
		{
			WelrarexRequest preparedRequest = com.welrarex.opensdk.util.WelrarexUtil.createRequest(welrarexRequest, appSecret, appId, version);
			com.welrarex.opensdk.util.WelrarexUtil.checkUrl(url);
			url = new java.lang.StringBuilder().append(java.lang.String.valueOf(DomainName)).append(url).toString();
			if (ENCRY_SATE.booleanValue() && SIGN_SATE.booleanValue())
			{
				io.soft.algorithm.api.SM2 encrSm2 = io.soft.algorithm.api.SM2.newInstance(openEPubK, appDPriK);
				io.soft.algorithm.api.SM2 signSm2 = io.soft.algorithm.api.SM2.newInstance(openVPubK, appSPriK);
				string encrSignData = com.welrarex.opensdk.util.WelrarexUtil.encrySign(encrSm2, signSm2, preparedRequest, "1");
				string replyJson = doPostSSL(url, encrSignData);
				return com.welrarex.opensdk.util.WelrarexUtil.decrVerity(encrSm2, signSm2, replyJson, "1");
			}
			if (ENCRY_SATE.booleanValue() && !SIGN_SATE.booleanValue())
			{
				io.soft.algorithm.api.SM2 encrSm2 = io.soft.algorithm.api.SM2.newInstance(openEPubK, appDPriK);
				string encrData = com.welrarex.opensdk.util.WelrarexUtil.encry(encrSm2, preparedRequest, "1");
				string replyJson = doPostSSL(url, encrData);
				return com.welrarex.opensdk.util.WelrarexUtil.decr(encrSm2, replyJson, "1");
			}
			if (!ENCRY_SATE.booleanValue() && SIGN_SATE.booleanValue())
			{
				io.soft.algorithm.api.SM2 signSm2 = io.soft.algorithm.api.SM2.newInstance(openVPubK, appSPriK);
				string signData = com.welrarex.opensdk.util.WelrarexUtil.sign(signSm2, preparedRequest);
				string replyJson = doPostSSL(url, signData);
				return com.welrarex.opensdk.util.WelrarexUtil.verity(signSm2, replyJson);
			}
			// WriteMapNullValue keeps null fields in the JSON as explicit nulls instead of
			// dropping them.
			string plainReplyJson = doPostSSL(url, com.alibaba.fastjson.JSON.toJSONString(preparedRequest, new com.alibaba.fastjson.serializer.SerializerFeature[1]
			{
				com.alibaba.fastjson.serializer.SerializerFeature.WriteMapNullValue
			}));
			return (WelrarexResponse)com.alibaba.fastjson.JSON.parseObject(plainReplyJson, ikvm.@internal.ClassLiteral<WelrarexResponse>.Value);
		}

		/// <summary>
		/// Requires all four key arrays, which only the six-argument getInstance sets at the same
		/// time, and an appSecret of 36 characters; otherwise throws OP00011006. Decryption and
		/// verification are left to callBackDecrVerity, which also receives appSecret.
		/// </summary>
		public virtual string getCallBackJson(string callBackData)
		{
			if (appDPriK == null || appId == null || openEPubK == null || openVPubK == null || appSPriK == null || appSecret == null || java.lang.String.instancehelper_length(appSecret) != 36)
			{
				logger.error("errorCode:OP00011006;errorMsg:验证启动回调报文解析失败！请确认密钥,appId,appSecret是否正确！");
				string errorCode = "OP00011006";
				string errorMsg = "errorCode:OP00011006 errorMsg:验证启动回调报文解析失败！请确认密钥,appId,appSecret是否正确！";
				throw new com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
			}
			io.soft.algorithm.api.SM2 encrSm2 = io.soft.algorithm.api.SM2.newInstance(openEPubK, appDPriK);
			io.soft.algorithm.api.SM2 signSm2 = io.soft.algorithm.api.SM2.newInstance(openVPubK, appSPriK);
			return com.welrarex.opensdk.util.WelrarexUtil.callBackDecrVerity(encrSm2, signSm2, callBackData, "1", appSecret);
		}

		public static int getMAX_TIMEOUT()
		{
			return MAX_TIMEOUT;
		}

		/// <summary>
		/// Rebuilds the shared requestConfig, so the new value applies to the connect, socket and
		/// connection-request timeouts of every later doPostSSL.
		/// </summary>
		public static void setMAX_TIMEOUT(int mAX_TIMEOUT)
		{
			MAX_TIMEOUT = mAX_TIMEOUT;
			org.apache.http.client.config.RequestConfig.Builder builder = org.apache.http.client.config.RequestConfig.custom();
			builder.setConnectTimeout(MAX_TIMEOUT);
			builder.setSocketTimeout(MAX_TIMEOUT);
			builder.setConnectionRequestTimeout(MAX_TIMEOUT);
			builder.setStaleConnectionCheckEnabled(true);
			requestConfig = builder.build();
		}

		/// <summary>
		/// The port is stored as text and parsed on each request. No method here sets isProxy back
		/// to false.
		/// </summary>
		public static void setProxy(string proxy, string proxyP)
		{
			proxyIp = proxy;
			proxyPort = proxyP;
			isProxy = true;
		}
	}
}
