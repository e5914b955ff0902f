/*
 * Builds, encrypts, signs, verifies and decrypts the JSON request and response envelopes of an
 * SDK, and also offers a few host-information helpers. A caller fills a request header with
 * createRequest, then passes the request to encrySign. encrySign runs encry, which replaces the
 * body with hex ciphertext and, for type "1", stores an SM2-wrapped SM4 key in fmKey; sign then
 * adds an SM2 signature over concatenated header fields and the body. Responses go the other way
 * through decrVerity: verity checks errorCode and the signature, and decr restores the plaintext
 * body. Callbacks take the same route through callBackVerity and callBackDecr, with their own
 * signed fields and key header. The only shared state is the static logger, and Java exceptions
 * raised inside the steps are rethrown as WelrarexApiException with a fixed error code.
 */
using System;
using com.welrarex.opensdk.@internal;
using com.welrarex.opensdk.exception;
using io.soft.algorithm.api;
using io.soft.algorithm.util;
using ikvm.@internal;
using IKVM.Runtime;
using com.alibaba.fastjson;
using com.alibaba.fastjson.serializer;
using java.net;
using java.util;
using java.text;
using org.slf4j;

namespace com.welrarex.opensdk.util
{
	public class WelrarexUtil : global::java.lang.Object
	{
		/// <summary>
		/// Shared by every method here; it is assigned once, in the static constructor.
		/// </summary>
		private static Logger logger;

		static WelrarexUtil()
		{
			WelrarexUtil.logger = LoggerFactory.getLogger(ClassLiteral<WelrarexUtil>.Value);
		}
		
		public WelrarexUtil() : base()
		{
		}
		
		/// <summary>
		/// Returns the local host address, which the static getters below take as their argument; a
		/// lookup failure is logged and rethrown as a WelrarexApiException that carries only a
		/// message, with no error code.
		/// </summary>
		public virtual InetAddress getLocalHostAddress()
		{
			try
			{
				return InetAddress.getLocalHost();
			}
			catch (global::System.Exception ex)
			{
				// Only exceptions that map to java.lang.Exception are wrapped; any other exception
				// is rethrown unchanged. Every catch block below uses the same guard.
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("获取本机信息失败！");
				string errorMsg = "获取本机信息失败!";
				throw new WelrarexApiException(errorMsg);
			}
		}
		
		/// <summary>
		/// Looks up the network interface bound to ia and formats its hardware address as
		/// upper-case hex pairs joined by hyphens. For example, bytes 0A 1B 2C give "0a-1b-2c"
		/// before upper-casing and "0A-1B-2C" after it.
		/// </summary>
		public static string getMACAddress(InetAddress ia)
		{
			try
			{
				byte[] hardwareAddress = NetworkInterface.getByInetAddress(ia).getHardwareAddress();
				java.lang.StringBuffer stringBuffer = new java.lang.StringBuffer();
				for (int i = 0; i < hardwareAddress.Length; i++)
				{
					if (i != 0)
					{
						stringBuffer.append("-");
					}
					string hexByte = java.lang.Integer.toHexString((int)hardwareAddress[i]);
					// A single hex digit gets a leading zero, so 0x0A becomes "0a" rather than "a"
					// and each byte keeps a width of two characters.
					stringBuffer.append((java.lang.String.instancehelper_length(hexByte) == 1) ? ("0" + hexByte) : hexByte);
				}
				return java.lang.String.instancehelper_toUpperCase(stringBuffer.toString());
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				string errorMsg = "获取本机mac地址失败！";
				throw new WelrarexApiException(errorMsg);
			}
		}
		
		public static string getIpAddress(InetAddress ia)
		{
			try
			{
				return java.lang.String.instancehelper_toString(ia.getHostAddress());
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				string errorMsg = "获取本机ip地址失败！";
				throw new WelrarexApiException(errorMsg);
			}
		}
		
		/// <summary>
		/// Returns the host name from the given address; any Java exception during the lookup
		/// becomes a WelrarexApiException.
		/// </summary>
		public static string getComputerName(InetAddress ia)
		{
			try
			{
				return java.lang.String.instancehelper_toString(ia.getHostName());
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				string errorMsg = "获取本机计算机名称失败！";
				throw new WelrarexApiException(errorMsg);
			}
		}
		
		/// <summary>
		/// Joins os.name and os.version from the JVM system properties into one labelled string,
		/// with "||" between the two parts. A missing property contributes an empty string, because
		/// C# concatenation treats null as empty.
		/// </summary>
		public static string getdevDataOsVersion()
		{
			try
			{
				Properties properties = java.lang.System.getProperties();
				string osName = "操作系统的名称：" + properties.getProperty("os.name");
				string separator = "||操作系统的版本：";
				string osVersion = properties.getProperty("os.version");
				return (osName + separator) + osVersion;
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				string errorMsg = "获取本机操作系统和操作系统版本失败！";
				throw new WelrarexApiException(errorMsg);
			}
		}
		
		/// <summary>
		/// Upper-cases only the first character, so "amount" becomes "Amount". Input that already
		/// starts upper-case is returned as is, and a leading digit comes back with the same text.
		/// Null or empty input throws OP00013001.
		/// </summary>
		public static string toUpperCaseFirstOne(string s)
		{
			if (s == null || java.lang.String.instancehelper_length(s) == 0)
			{
				string errorCode = "OP00013001";
				string errorMsg = "设置的request参数名不符合规范";
				WelrarexUtil.logger.error("errorCode:" + errorCode + ";errorMsg:" + errorMsg);
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			if (java.lang.Character.isUpperCase(java.lang.String.instancehelper_charAt(s, 0)))
			{
				return s;
			}
			return java.lang.Character.toUpperCase(java.lang.String.instancehelper_charAt(s, 0)) + java.lang.String.instancehelper_substring(s, 1);
		}
		
		/// <summary>
		/// Fills the request header in place and returns a new WelrarexRequest that wraps the same
		/// body object and the same header object. Both branches set identical fields. appId must
		/// be non-empty, and a null or empty version falls back to "1.0.0". requestTime comes from
		/// requestTimeDate, and requestId from requestTime, appId and requestId concatenated.
		/// </summary>
		public static WelrarexRequest createRequest(WelrarexRequest request, string appSecret, string appId, string version)
		{
			if (request.getHeader() == null)
			{
				// The new empty header is attached before appId is checked, so a request rejected
				// for a missing appId still carries this blank header afterwards.
				request.setHeader(new RequestHeader("", "", "", "", ""));
				if (appId == null || java.lang.String.instancehelper_equals("", appId))
				{
					WelrarexUtil.logger.error("errorCode:OP00011002;errorMsg:设置参数错误，请检查");
					string errorCode = "OP00011004";
					string errorMsg = "设置参数错误，请检查！";
					throw new WelrarexApiException(errorCode, errorMsg);
				}
				if (version == null || java.lang.String.instancehelper_equals("", version))
				{
					request.getHeader().setVersion("1.0.0");
					request.getHeader().setAppId(appId);
					request.getHeader().setRequestTime(WelrarexUtil.requestTimeDate());
					// For appId "A1" and random number 457, the id is the 17 characters of
					// yyyyMMddHHmmssSSS followed by "A1457", which is 22 characters in all. The
					// timestamp comes from a separate clock read from the one behind requestTime.
					request.getHeader().setRequestId(string.Concat(new object[]
					{
						WelrarexUtil.requestTime(),
						appId,
						WelrarexUtil.requestId()
					}));
					// sign later reads appSecret back from this header and places it in the signed
					// text, so it must be set before encrySign runs.
					request.getHeader().setAppSecret(appSecret);
					return new WelrarexRequest(request.getBody(), request.getHeader());
				}
				request.getHeader().setAppId(appId);
				request.getHeader().setVersion(version);
				request.getHeader().setRequestTime(WelrarexUtil.requestTimeDate());
				request.getHeader().setRequestId(string.Concat(new object[]
				{
					WelrarexUtil.requestTime(),
					appId,
					WelrarexUtil.requestId()
				}));
				request.getHeader().setAppSecret(appSecret);
				return new WelrarexRequest(request.getBody(), request.getHeader());
			}
			else
			{
				// An existing header is reused and its fields are overwritten; apart from keeping
				// that header, this branch behaves exactly like the one above.
				if (appId == null || java.lang.String.instancehelper_equals("", appId))
				{
					WelrarexUtil.logger.error("errorCode:OP00011002;errorMsg:设置参数错误，请检查");
					string errorCode = "OP00011004";
					string errorMsg = "设置参数错误，请检查！";
					throw new WelrarexApiException(errorCode, errorMsg);
				}
				if (version == null || java.lang.String.instancehelper_equals("", version))
				{
					request.getHeader().setVersion("1.0.0");
					request.getHeader().setAppId(appId);
					request.getHeader().setRequestTime(WelrarexUtil.requestTimeDate());
					request.getHeader().setRequestId(string.Concat(new object[]
					{
						WelrarexUtil.requestTime(),
						appId,
						WelrarexUtil.requestId()
					}));
					request.getHeader().setAppSecret(appSecret);
					return new WelrarexRequest(request.getBody(), request.getHeader());
				}
				request.getHeader().setAppId(appId);
				request.getHeader().setVersion(version);
				request.getHeader().setRequestTime(WelrarexUtil.requestTimeDate());
				request.getHeader().setRequestId(string.Concat(new object[]
				{
					WelrarexUtil.requestTime(),
					appId,
					WelrarexUtil.requestId()
				}));
				request.getHeader().setAppSecret(appSecret);
				return new WelrarexRequest(request.getBody(), request.getHeader());
			}
		}
		
		public static java.lang.Boolean checkUrl(string url)
		{
			if (url == null || java.lang.String.instancehelper_equals("", url))
			{
				WelrarexUtil.logger.error("errorCode:OP00011001;errorMsg:url设置错误");
				string errorCode = "OP00011001";
				string errorMsg = "Url设置错误！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			string lastSegment = java.lang.String.instancehelper_substring(url, java.lang.String.instancehelper_lastIndexOf(url, "/") + 1);
			string parentPath = java.lang.String.instancehelper_trim(java.lang.String.instancehelper_substring(url, 0, java.lang.String.instancehelper_lastIndexOf(url, "/")));
			java.lang.String.instancehelper_substring(parentPath, java.lang.String.instancehelper_lastIndexOf(parentPath, "/") + 1);
			if (java.lang.String.instancehelper_length(lastSegment) == 24 && java.lang.String.instancehelper_equals(java.lang.String.instancehelper_substring(lastSegment, 0, 3), "OPC"))
			{
				return java.lang.Boolean.valueOf(true);
			}
			WelrarexUtil.logger.error("errorCode:OP00011002;errorMsg:url设置错误");
			string formatErrorCode = "OP00011001";
			string formatErrorMsg = "Url设置错误！";
			throw new WelrarexApiException(formatErrorCode, formatErrorMsg);
		}
		
		/// <summary>
		/// The order matters: encry first rewrites the body to hex ciphertext and sets fmKey, so
		/// the signature then covers the ciphertext and the wrapped key header. The JSON string
		/// that encry returns is discarded; only the signed JSON is returned.
		/// </summary>
		public static string encrySign(io.soft.algorithm.api.SM2 encrSm2, io.soft.algorithm.api.SM2 signSm2, WelrarexRequest request, string encrType)
		{
			WelrarexUtil.encry(encrSm2, request, encrType);
			string result = WelrarexUtil.sign(signSm2, request);
			return result;
		}
		
		/// <summary>
		/// Verifies before decrypting. When verity reports a non-success errorCode by setting
		/// reserve to "errorResponse", that error response is returned without any decryption.
		/// Otherwise decr parses respString again on its own and does not reuse verity's result.
		/// </summary>
		public static WelrarexResponse decrVerity(io.soft.algorithm.api.SM2 encrSm2, io.soft.algorithm.api.SM2 signSm2, string respString, string encrType)
		{
			WelrarexResponse welrarexResponse = WelrarexUtil.verity(signSm2, respString);
			if (java.lang.String.instancehelper_equals(welrarexResponse.getHeader().getReserve(), "errorResponse"))
			{
				return welrarexResponse;
			}
			WelrarexResponse result = WelrarexUtil.decr(encrSm2, respString, encrType);
			return result;
		}
		
		public static string encry(io.soft.algorithm.api.SM2 encrSm2, WelrarexRequest request, string encrType)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------正在进行加密------");
				// A non-empty string body is parsed into a HashMap, so it serializes as a JSON
				// object rather than as a quoted string. Bodies of other types are left unchanged.
				if (request.getBody() is string && request.getBody() != null && !java.lang.String.instancehelper_equals("", request.getBody()))
				{
					HashMap map = (HashMap)JSON.parseObject(java.lang.String.valueOf(request.getBody()), ClassLiteral<HashMap>.Value);
					request.setBody(map);
				}
				// Clearing these fields means the JSON sent for type "0" has an empty fmKey, and
				// any signature from an earlier call is gone before sign computes a new one.
				request.getHeader().setFmKey("");
				request.getHeader().setSignData("");
				string requestJson = JSON.toJSONString(request);
				WelrarexUtil.logger.debug("发送的原始Json报文为:\n {}", requestJson);
				// Serializing the request and then parsing it back yields the body as JSON text,
				// and that text is what gets encrypted.
				JSONObject jSONObject = JSON.parseObject(requestJson);
				string body = jSONObject.getString("body");
				byte[] raw = null;
				// Type "0" encrypts the whole body with SM2. Type "1" creates a fresh random
				// 128-bit SM4 key for each call and encrypts the body in ECB mode.
				if (java.lang.String.instancehelper_equals("0", encrType))
				{
					raw = encrSm2.encrypt(java.lang.String.instancehelper_getBytes(body));
				}
				else if (java.lang.String.instancehelper_equals("1", encrType))
				{
					SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.Sm4Instance, 128);
					byte[] sm4Key = symmetricKey.getValue();
					// A body whose byte length is a multiple of 16 fills whole SM4 blocks and
					// needs no padding. Any other body is zero-padded, so 20 bytes become 32. decr
					// and callBackDecr always decrypt with zero padding.
					if (java.lang.String.instancehelper_getBytes(body).Length % 16 == 0)
					{
						raw = symmetricKey.encryptECB(java.lang.String.instancehelper_getBytes(body), Padding.NoPaddingInstance);
					}
					else
					{
						raw = symmetricKey.encryptECB(java.lang.String.instancehelper_getBytes(body), Padding.ZeroInstance);
					}
					// The SM4 key is encrypted with SM2 in C1C2C3 order and carried as hex in
					// fmKey; decr reverses this with decryptWithC1C2C3.
					string encryptedSm4Key = Hex.encode(encrSm2.encryptWithC1C2C3(sm4Key));
					request.getHeader().setFmKey(encryptedSm4Key);
				}
				// The body becomes the hex ciphertext. At this point the returned JSON still has
				// an empty signData.
				request.setBody(Hex.encode(raw));
				return JSON.toJSONString(request);
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010089;errorMsg:加密失败!");
				string errorCode = "OP00010089";
				string errorMsg = "加密失败！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------加密结束！------");
			}
		}
		
		/// <summary>
		/// Rebuilds a WelrarexResponse from the raw response text: the header is deserialized into
		/// a ResponseHeader, and the body is decrypted according to encrType. Any encrType other
		/// than "0" takes the SM4 path. signData and fmKey are blanked on the returned header, and
		/// the body is returned as decrypted text.
		/// </summary>
		public static WelrarexResponse decr(io.soft.algorithm.api.SM2 encrSm2, string respString, string encrType)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------正在进行解密------");
				JSONObject jSONObject = JSON.parseObject(respString);
				string body = jSONObject.getString("body");
				string headerJson = jSONObject.getString("header");
				ResponseHeader responseHeader = (ResponseHeader)JSON.parseObject(headerJson, ClassLiteral<ResponseHeader>.Value);
				WelrarexResponse welrarexResponse = new WelrarexResponse();
				welrarexResponse.setHeader(responseHeader);
				welrarexResponse.getHeader().setSignData("");
				byte[] raw;
				if (java.lang.String.instancehelper_equals("0", encrType))
				{
					raw = encrSm2.decrypt(Hex.decode(body));
				}
				else
				{
					// The SM4 key for the body arrives SM2-encrypted in the response header's
					// fmKey, the mirror of what encry sends.
					byte[] encryptedSm4Key = Hex.decode(welrarexResponse.getHeader().getFmKey());
					byte[] sm4Key = encrSm2.decryptWithC1C2C3(encryptedSm4Key);
					SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.Sm4Instance, sm4Key);
					byte[] encryptedBody = Hex.decode(body);
					raw = symmetricKey.decryptECB(encryptedBody, Padding.ZeroInstance);
				}
				string bodyText = java.lang.String.newhelper(raw);
				welrarexResponse.setBody(bodyText);
				welrarexResponse.getHeader().setFmKey("");
				WelrarexUtil.logger.debug("SDK------返回的验签解密后的Json报文是:\n {\"header\":{},\"body\":{}}", JSON.toJSONString(responseHeader, new SerializerFeature[] { SerializerFeature.WriteMapNullValue }), bodyText);
				return welrarexResponse;
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010088;errorMsg:解密失败！");
				string errorCode = "OP00010088";
				string errorMsg = "解密失败！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------解密结束！------");
			}
		}
		
		/// <summary>
		/// Signs the concatenation appId + requestId + appSecret + requestTime + accessToken +
		/// body, where body is the body's JSON value. For example, "A", "R", "S", "T", a null token
		/// and body "0F" give "ARSTnull0F", because Java's append writes null as "null". The hex
		/// signature is stored in signData, and the request is serialized again with null fields
		/// kept.
		/// </summary>
		public static string sign(io.soft.algorithm.api.SM2 signSm2, WelrarexRequest request)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------正在进行加签------");
				string requestJson = JSON.toJSONString(request, new SerializerFeature[] { SerializerFeature.WriteMapNullValue });
				JSONObject jSONObject = JSON.parseObject(requestJson);
				string body = jSONObject.getString("body");
				string requestId = request.getHeader().getRequestId();
				string appSecret = request.getHeader().getAppSecret();
				string requestTime = request.getHeader().getRequestTime();
				string accessToken = request.getHeader().getAccessToken();
				string appId = request.getHeader().getAppId();
				string signText = new java.lang.StringBuilder(java.lang.String.valueOf(appId)).append(requestId).append(appSecret).append(requestTime).append(accessToken).append(body).toString();
				byte[] signBytes = java.lang.String.instancehelper_getBytes(signText);
				byte[] signature = signSm2.sign(signBytes);
				request.getHeader().setSignData(Hex.encode(signature));
				string signedJson = JSON.toJSONString(request, new SerializerFeature[] { SerializerFeature.WriteMapNullValue });
				WelrarexUtil.logger.debug("SDK------发送的加密加签后的报文是:\n {}", signedJson);
				return signedJson;
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010099;errorMsg:加签失败!");
				string errorCode = "OP00010099";
				string errorMsg = "加签失败！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------加签结束！------");
			}
		}
		
		/// <summary>
		/// Reads header errorCode first. Any value other than "0000000000" produces a response
		/// built without a signature check: its body is {respCode, respMsg} JSON and its reserve is
		/// "errorResponse". Otherwise the method verifies SM2 over appId + responseId + errorCode +
		/// accessToken + callbackUrl + body, where absent fields contribute "null", and returns the
		/// header with signData cleared together with the body still encrypted.
		/// </summary>
		public static WelrarexResponse verity(io.soft.algorithm.api.SM2 signSm2, string respString)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------验签开始------");
				JSONObject jSONObject = JSON.parseObject(respString);
				string value = jSONObject.getString("body");
				string headerJson = jSONObject.getString("header");
				JSONObject header = JSON.parseObject(headerJson);
				string signData = header.getString("signData");
				string appId = java.lang.String.valueOf(header.get("appId"));
				string responseId = java.lang.String.valueOf(header.get("responseId"));
				string responseErrorCode = java.lang.String.valueOf(header.get("errorCode"));
				string accessToken = java.lang.String.valueOf(header.get("accessToken"));
				string callbackUrl = java.lang.String.valueOf(header.get("callbackUrl"));
				// The signed text is assembled here, even though the error path below returns
				// without using it.
				string signedText = new java.lang.StringBuilder(java.lang.String.valueOf(appId)).append(responseId).append(responseErrorCode).append(accessToken).append(callbackUrl).append(value).toString();
				if (!java.lang.String.instancehelper_equals(responseErrorCode, "0000000000"))
				{
					WelrarexUtil.logger.error("验证返回报文出错！errorCode:{},errorMsg: {}", responseErrorCode, header.getString("errorMsg"));
					WelrarexResponse welrarexResponse = new WelrarexResponse();
					HashMap hashMap = new HashMap();
					hashMap.put("respCode", responseErrorCode);
					hashMap.put("respMsg", header.getString("errorMsg"));
					string errorBody = JSON.toJSONString(hashMap);
					welrarexResponse.setBody(errorBody);
					welrarexResponse.setHeader(new ResponseHeader());
					welrarexResponse.getHeader().setCallbackUrl(callbackUrl);
					welrarexResponse.getHeader().setReserve("errorResponse");
					return welrarexResponse;
				}
				byte[] signature = Hex.decode(signData);
				byte[] signedBytes = java.lang.String.instancehelper_getBytes(signedText);
				if (signSm2.verify(signature, signedBytes))
				{
					ResponseHeader responseHeader = (ResponseHeader)JSON.parseObject(headerJson, ClassLiteral<ResponseHeader>.Value);
					WelrarexResponse verifiedResponse = new WelrarexResponse();
					verifiedResponse.setHeader(responseHeader);
					verifiedResponse.getHeader().setSignData("");
					verifiedResponse.setBody(value);
					return verifiedResponse;
				}
				WelrarexUtil.logger.error("验证返回报文出错！errorCode:{},errorMsg: {}", responseErrorCode, header.getString("errorMsg"));
				string message = "errorCode:" + responseErrorCode + ";errorMsg:" + header.getString("errorMsg");
				throw new WelrarexApiException(message);
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010098;errorMsg:验签失败!");
				string errorCode = "OP00010098";
				string errorMsg = "验签失败!";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------验签流程结束!------");
			}
		}
		
		/// <summary>
		/// Verifies and then decrypts a callback. appSecretString is part of the signed text, the
		/// header that callBackVerity parses is discarded, and only the decrypted body text is
		/// returned.
		/// </summary>
		public static string callBackDecrVerity(io.soft.algorithm.api.SM2 encrSm2, io.soft.algorithm.api.SM2 signSm2, string respString, string encrType, string appSecretString)
		{
			WelrarexUtil.callBackVerity(signSm2, respString, appSecretString);
			string result = WelrarexUtil.callBackDecr(encrSm2, respString, encrType);
			return result;
		}
		
		/// <summary>
		/// Returns the local time to the second as 14 digits, yyyyMMddHHmmss. A new
		/// SimpleDateFormat is created on each call, so no instance is shared across threads;
		/// SimpleDateFormat does not support such sharing.
		/// </summary>
		public static string requestTimeDate()
		{
			DateFormat dateFormat = new SimpleDateFormat("yyyyMMddHHmmss");
			Date time = new Date();
			return dateFormat.format(time);
		}
		
		/// <summary>
		/// Same as requestTimeDate, plus milliseconds, for 17 digits in all; createRequest uses it
		/// as the prefix of the request id.
		/// </summary>
		public static string requestTime()
		{
			DateFormat dateFormat = new SimpleDateFormat("yyyyMMddHHmmssSSS");
			Date time = new Date();
			return dateFormat.format(time);
		}
		
		/// <summary>
		/// Math.random lies in [0,1), so random*9+1 lies in [1,10), and times 100 gives [100,1000).
		/// d2i truncates that to 100–999; for example, 0.5 gives 5.5*100 = 550.
		/// </summary>
		public static int requestId()
		{
			return ByteCodeHelper.d2i((global::java.lang.Math.random() * 9.0 + 1.0) * 100.0);
		}
		
		/// <summary>
		/// Verifies a callback signature over appId + requestId + appSecret + requestTime + body.
		/// appSecret comes from the caller's argument, not from the header. Unlike verity,
		/// errorCode is not checked. On success the header is returned parsed as a
		/// CallBackRequestHeader.
		/// </summary>
		public static CallBackRequestHeader callBackVerity(io.soft.algorithm.api.SM2 signSm2, string respString, string appSecret)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------验签开始------");
				JSONObject jSONObject = JSON.parseObject(respString);
				string @string = jSONObject.getString("body");
				string headerJson = jSONObject.getString("header");
				JSONObject header = JSON.parseObject(headerJson);
				string signData = header.getString("signData");
				string appId = java.lang.String.valueOf(header.get("appId"));
				string requestId = java.lang.String.valueOf(header.get("requestId"));
				string requestTime = java.lang.String.valueOf(header.get("requestTime"));
				// The body variable is reused here to hold the full signed text.
				@string = new java.lang.StringBuilder(java.lang.String.valueOf(appId)).append(requestId).append(appSecret).append(requestTime).append(@string).toString();
				byte[] signature = Hex.decode(signData);
				byte[] signedBytes = java.lang.String.instancehelper_getBytes(@string);
				if (signSm2.verify(signature, signedBytes))
				{
					return (CallBackRequestHeader)JSON.parseObject(headerJson, ClassLiteral<CallBackRequestHeader>.Value);
				}
				WelrarexUtil.logger.error("验证返回报文出错！errorCode:{},errorMsg: {}", "OP00011007", "回调报文验签失败！");
				string message = "errorCode:OP00011007;errorMsg:回调报文验签失败！";
				throw new WelrarexApiException(message);
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010098;errorMsg:验签失败!");
				string errorCode = "OP00010098";
				string errorMsg = "验签失败!";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------验签流程结束!------");
			}
		}
		
		/// <summary>
		/// Decrypts a callback body the same way decr does, but reads the wrapped SM4 key from the
		/// header field "fmPwdKey" instead of "fmKey". The header is parsed only as a plain Map,
		/// and the plaintext is returned as a string without building any response object.
		/// </summary>
		public static string callBackDecr(io.soft.algorithm.api.SM2 encrSm2, string respString, string encrType)
		{
			try
			{
				WelrarexUtil.logger.info("SDK------正在进行解密------");
				JSONObject jSONObject = JSON.parseObject(respString);
				string body = jSONObject.getString("body");
				string headerJson = jSONObject.getString("header");
				Map map = (Map)JSON.parseObject(headerJson, ClassLiteral<Map>.Value);
				byte[] raw;
				if (java.lang.String.instancehelper_equals("0", encrType))
				{
					raw = encrSm2.decrypt(Hex.decode(body));
				}
				else
				{
					byte[] encryptedSm4Key = Hex.decode((string)map.get("fmPwdKey"));
					byte[] sm4Key = encrSm2.decryptWithC1C2C3(encryptedSm4Key);
					SymmetricKey symmetricKey = SymmetricKey.newInstance(SymmetricAlg.Sm4Instance, sm4Key);
					byte[] encryptedBody = Hex.decode(body);
					raw = symmetricKey.decryptECB(encryptedBody, Padding.ZeroInstance);
				}
				return java.lang.String.newhelper(raw);
			}
			catch (global::System.Exception ex)
			{
				if (ByteCodeHelper.MapException<global::java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
				WelrarexUtil.logger.error("errorCode:OP00010088;errorMsg:解密失败！");
				string errorCode = "OP00010088";
				string errorMsg = "解密失败！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			finally
			{
				WelrarexUtil.logger.info("SDK------解密结束！------");
			}
		}
	}
}
