/*
 * Holds one process-wide client whose whole configuration lives in static fields: an app id, a
 * 36-character app secret, and up to two Hex-decoded key pairs used to build SM2 objects. The
 * getInstance overload a caller picks decides which pairs are stored and which of ENCRY_SATE and
 * SIGN_SATE become true. call() reads those two flags to choose encrypt-and-sign, encrypt-only,
 * sign-only or plain JSON, then posts through HttpUtil.doPostSSL to DomainName plus the given
 * path. Only the first successful getInstance stores anything, because later calls return the
 * existing instance. The clean methods clear keys and flags in place, and getCallBackJson needs
 * both key pairs present.
 */
using com.alibaba.fastjson;
using com.alibaba.fastjson.serializer;
using com.welrarex.opensdk.exception;
using com.welrarex.opensdk.util;
using ikvm.@internal;
using io.soft.algorithm.api;
using io.soft.algorithm.util;
using org.slf4j;
using System;

namespace com.welrarex.opensdk
{
	public class WelrarexSdk
	{
		/// <summary>
		/// Every key starts null and both mode flags start false, so until a keyed getInstance
		/// overload runs, call() takes the plain-JSON branch.
		/// </summary>
		static WelrarexSdk()
		{
			logger = LoggerFactory.getLogger(ClassLiteral<WelrarexSdk>.Value);
			appDPriK = null;
			openEPubK = null;
			appSPriK = null;
			openVPubK = null;
			ENCRY_SATE = Convert.ToBoolean(false);
			SIGN_SATE = Convert.ToBoolean(false);
			DomainName = "https://gateway.example/open-gate";
			instance = null;
		}

		private WelrarexSdk()
		{
		}

		/// <summary>
		/// Credentials-only setup that stores appId and appSecret and leaves both flags false.
		/// Double-checked locking on the class literal, with the volatile instance field, lets one
		/// thread run the setup. Once instance is set, every overload returns it without validating
		/// or storing its arguments.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret)
		{
			if (WelrarexSdk.instance == null)
			{
				lock (ClassLiteral<WelrarexSdk>.Value)
				{
					if (WelrarexSdk.instance == null)
					{
						// appSecret must be exactly 36 characters, and null or empty values for
						// either argument also fail. The null test on appSecret comes before
						// Length, so a null secret is rejected instead of throwing on Length.
						if (string.Equals("", appId) || appId == null || appSecret == null || string.Equals("", appSecret) || appSecret.Length != 36)
						{
							WelrarexSdk.logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode = "OP00011005";
							string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new WelrarexApiException(errorCode, errorMsg);
						}
						WelrarexSdk.appId = appId;
						WelrarexSdk.appSecret = appSecret;
						WelrarexSdk.instance = new WelrarexSdk();
					}
				}
			}
			return WelrarexSdk.instance;
		}

		/// <summary>
		/// Encryption-only setup: both hex strings are decoded to bytes and ENCRY_SATE is set,
		/// while SIGN_SATE stays false.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, string openEPubK, string appDPriK)
		{
			if (WelrarexSdk.instance == null)
			{
				lock (ClassLiteral<WelrarexSdk>.Value)
				{
					if (WelrarexSdk.instance == null)
					{
						// The validation throw is inside this try, so an OP00011005 failure is
						// logged, then caught below. The caller receives OP00011003 after two
						// error lines are logged. A Hex.decode failure surfaces the same way.
						try
						{
							if (string.Equals("", appId) || appId == null || string.Equals("", appDPriK) || appDPriK == null || string.Equals("", openEPubK) || openEPubK == null || appSecret == null || string.Equals("", appSecret) || appSecret.Length != 36)
							{
								WelrarexSdk.logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							WelrarexSdk.openEPubK = Hex.decode(openEPubK);
							WelrarexSdk.appDPriK = Hex.decode(appDPriK);
							WelrarexSdk.appSecret = appSecret;
							WelrarexSdk.ENCRY_SATE = Convert.ToBoolean(true);
							WelrarexSdk.instance = new WelrarexSdk();
						}
						catch (Exception)
						{
							WelrarexSdk.logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode2 = "OP00011003";
							string errorMsg2 = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new WelrarexApiException(errorCode2, errorMsg2);
						}
					}
				}
			}
			return WelrarexSdk.instance;
		}

		/// <summary>
		/// Stores both pairs and sets both flags, so call() takes the encrypt-and-sign branch.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, string openEPubK, string appDPriK, string openVPubK, string appSPriK)
		{
			if (WelrarexSdk.instance == null)
			{
				lock (ClassLiteral<WelrarexSdk>.Value)
				{
					if (WelrarexSdk.instance == null)
					{
						try
						{
							if (string.Equals("", appId) || appId == null || string.Equals("", appSPriK) || appSPriK == null || string.Equals("", appDPriK) || appDPriK == null || string.Equals("", openEPubK) || openEPubK == null || appSecret == null || string.Equals("", appSecret) || appSecret.Length != 36)
							{
								WelrarexSdk.logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							WelrarexSdk.appSecret = appSecret;
							WelrarexSdk.openEPubK = Hex.decode(openEPubK);
							WelrarexSdk.appDPriK = Hex.decode(appDPriK);
							WelrarexSdk.openVPubK = Hex.decode(openVPubK);
							WelrarexSdk.appSPriK = Hex.decode(appSPriK);
							WelrarexSdk.ENCRY_SATE = Convert.ToBoolean(true);
							WelrarexSdk.SIGN_SATE = Convert.ToBoolean(true);
							WelrarexSdk.instance = new WelrarexSdk();
						}
						catch (Exception)
						{
							WelrarexSdk.logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode2 = "OP00011003";
							string errorMsg2 = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new WelrarexApiException(errorCode2, errorMsg2);
						}
					}
				}
			}
			return WelrarexSdk.instance;
		}

		/// <summary>
		/// Signing-only setup, told apart from the encryption overload by its StringBuilder
		/// parameters. The builders are checked for zero length, converted with toString and
		/// Hex-decoded, and only SIGN_SATE becomes true.
		/// </summary>
		public static WelrarexSdk getInstance(string appId, string appSecret, java.lang.StringBuilder openVPubK, java.lang.StringBuilder appSPriK)
		{
			if (WelrarexSdk.instance == null)
			{
				lock (ClassLiteral<WelrarexSdk>.Value)
				{
					if (WelrarexSdk.instance == null)
					{
						try
						{
							if (string.Equals("", appId) || appId == null || appSPriK == null || appSPriK.length() == 0 || openVPubK == null || openVPubK.length() == 0 || appSecret == null || string.Equals("", appSecret) || appSecret.Length != 36)
							{
								WelrarexSdk.logger.error("errorCode:OP00011005;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
								string errorCode = "OP00011005";
								string errorMsg = "SDK初始化失败！请检查传入的参数是否正确！";
								throw new WelrarexApiException(errorCode, errorMsg);
							}
							WelrarexSdk.appId = appId;
							WelrarexSdk.appSecret = appSecret;
							string s = openVPubK.toString();
							string s2 = appSPriK.toString();
							WelrarexSdk.openVPubK = Hex.decode(s);
							WelrarexSdk.appSPriK = Hex.decode(s2);
							WelrarexSdk.SIGN_SATE = Convert.ToBoolean(true);
							WelrarexSdk.instance = new WelrarexSdk();
						}
						catch (Exception)
						{
							WelrarexSdk.logger.error("errorCode:OP00011003;errorMsg:SDK初始化失败！请检查传入的参数是否正确！");
							string errorCode2 = "OP00011003";
							string errorMsg2 = "SDK初始化失败！请检查传入的参数是否正确！";
							throw new WelrarexApiException(errorCode2, errorMsg2);
						}
					}
				}
			}
			return WelrarexSdk.instance;
		}

		/// <summary>
		/// Clears keys and flags on static state shared by every caller. The singleton itself
		/// stays, so a later getInstance returns it without storing new keys. With both flags
		/// false, call() falls back to plain JSON.
		/// </summary>
		public virtual void cleanAllKeys()
		{
			WelrarexSdk.appDPriK = null;
			WelrarexSdk.openEPubK = null;
			WelrarexSdk.appSPriK = null;
			WelrarexSdk.openVPubK = null;
			WelrarexSdk.ENCRY_SATE = Convert.ToBoolean(false);
			WelrarexSdk.SIGN_SATE = Convert.ToBoolean(false);
		}

		/// <summary>
		/// Only the openEPubK/appDPriK pair and its flag are cleared, so if signing keys remain,
		/// call() moves to the sign-only branch.
		/// </summary>
		public virtual void cleanEncrKeys()
		{
			WelrarexSdk.appDPriK = null;
			WelrarexSdk.openEPubK = null;
			WelrarexSdk.ENCRY_SATE = Convert.ToBoolean(false);
		}

		/// <summary>
		/// Only the openVPubK/appSPriK pair and its flag are cleared, so if encryption keys remain,
		/// call() moves to the encrypt-only branch.
		/// </summary>
		public virtual void cleanSignKeys()
		{
			WelrarexSdk.appSPriK = null;
			WelrarexSdk.openVPubK = null;
			WelrarexSdk.SIGN_SATE = Convert.ToBoolean(false);
		}

		/// <summary>
		/// Builds the request from the stored appSecret and appId first, then checks url.
		/// DomainName is prepended by plain string concatenation with no separator added.
		/// </summary>
		public virtual WelrarexResponse call(string url, WelrarexRequest welrarexRequest, string version)
		{
			WelrarexRequest request = WelrarexUtil.createRequest(welrarexRequest, WelrarexSdk.appSecret, WelrarexSdk.appId, version);
			WelrarexUtil.checkUrl(url);
			url = WelrarexSdk.DomainName + url;
			WelrarexResponse result;
			// The two flags select one of four branches. Each keyed branch builds SM2 objects from
			// the stored byte arrays, transforms the request, posts it, and reverses the transform
			// on the reply with the same objects.
			if (WelrarexSdk.ENCRY_SATE && WelrarexSdk.SIGN_SATE)
			{
				// The first SM2 object is built from openEPubK and appDPriK, the second from
				// openVPubK and appSPriK, matching the pairs stored by getInstance.
				SM2 instance = SM2.newInstance(WelrarexSdk.openEPubK, WelrarexSdk.appDPriK);
				SM2 instance2 = SM2.newInstance(WelrarexSdk.openVPubK, WelrarexSdk.appSPriK);
				string json = WelrarexUtil.encrySign(instance, instance2, request, "1");
				// doPostSSL returns null when the status is not 200 or there is no body, and that
				// null goes straight to the decoding step.
				string json2 = HttpUtil.doPostSSL(url, json);
				WelrarexResponse welrarexResponse = WelrarexUtil.decrVerity(instance, instance2, json2, "1");
				result = welrarexResponse;
			}
			else
			{
				if (WelrarexSdk.ENCRY_SATE && !WelrarexSdk.SIGN_SATE)
				{
					SM2 instance3 = SM2.newInstance(WelrarexSdk.openEPubK, WelrarexSdk.appDPriK);
					string json3 = WelrarexUtil.encry(instance3, request, "1");
					string json4 = HttpUtil.doPostSSL(url, json3);
					WelrarexResponse welrarexResponse2 = WelrarexUtil.decr(instance3, json4, "1");
					result = welrarexResponse2;
				}
				else
				{
					if (!WelrarexSdk.ENCRY_SATE && WelrarexSdk.SIGN_SATE)
					{
						SM2 instance4 = SM2.newInstance(WelrarexSdk.openVPubK, WelrarexSdk.appSPriK);
						string json5 = WelrarexUtil.sign(instance4, request);
						string json6 = HttpUtil.doPostSSL(url, json5);
						WelrarexResponse welrarexResponse3 = WelrarexUtil.verity(instance4, json6);
						result = welrarexResponse3;
					}
					else
					{
						WelrarexSdk.logger.info("未传密钥，不进行加密加签处理......");
						// The request is serialized twice with the zq feature, once for this log
						// line and once for the body.
						WelrarexSdk.logger.info("发送的Json报文： {}", JSON.toJSONString(request, new SerializerFeature[]
						{
							SerializerFeature.zq
						}));
						string json7 = HttpUtil.doPostSSL(url, JSON.toJSONString(request, new SerializerFeature[]
						{
							SerializerFeature.zq
						}));
						// The reply is parsed directly into WelrarexResponse with no decryption or
						// verification.
						WelrarexResponse welrarexResponse4 = (WelrarexResponse)JSON.parseObject(json7, ClassLiteral<WelrarexResponse>.Value);
						result = welrarexResponse4;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the key arrays and appSecret instead of the two flags, so it needs all four keys
		/// stored by the six-argument setup. After any clean method nulls a pair, it throws
		/// OP00011006.
		/// </summary>
		public virtual string getCallBackJson(string callBackData)
		{
			if (WelrarexSdk.appDPriK == null || WelrarexSdk.appId == null || WelrarexSdk.openEPubK == null || WelrarexSdk.openVPubK == null || WelrarexSdk.appSPriK == null || WelrarexSdk.appSecret == null || WelrarexSdk.appSecret.Length != 36)
			{
				WelrarexSdk.logger.error("errorCode:OP00011006;errorMsg:验证启动回调报文解析失败！请确认密钥,appId,appSecret是否正确！");
				string errorCode = "OP00011006";
				string errorMsg = "errorCode:OP00011006;errorMsg:验证启动回调报文解析失败！请确认密钥,appId,appSecret是否正确！";
				throw new WelrarexApiException(errorCode, errorMsg);
			}
			SM2 instance = SM2.newInstance(WelrarexSdk.openEPubK, WelrarexSdk.appDPriK);
			SM2 instance2 = SM2.newInstance(WelrarexSdk.openVPubK, WelrarexSdk.appSPriK);
			// Uses the same two SM2 pairings as the encrypt-and-sign branch of call(), and also
			// passes appSecret to the callback helper.
			return WelrarexUtil.callBackDecrVerity(instance, instance2, callBackData, "1", WelrarexSdk.appSecret);
		}

		public virtual void resetDomainName()
		{
			WelrarexSdk.DomainName = "https://gateway.example/open-gate";
		}

		/// <summary>
		/// No validation is done; the value replaces DomainName for every later call until
		/// resetDomainName restores the default.
		/// </summary>
		public virtual void setDomainName(string domainName)
		{
			WelrarexSdk.DomainName = domainName;
		}

		private static Logger logger;

		private static string appId;

		private static string appSecret;

		/// <summary>
		/// The four byte-array keys hold Hex-decoded bytes. They are null until a matching
		/// getInstance overload stores them, and null again after the matching clean method.
		/// </summary>
		private static byte[] appDPriK;

		private static byte[] openEPubK;

		private static byte[] appSPriK;

		private static byte[] openVPubK;

		/// <summary>
		/// Set by getInstance and cleared by the clean methods. Together with SIGN_SATE it picks
		/// the branch in call().
		/// </summary>
		private static Boolean ENCRY_SATE;

		private static Boolean SIGN_SATE;

		private static string DomainName;

		/// <summary>
		/// volatile so that the unlocked first check in getInstance sees a fully constructed
		/// instance published by another thread.
		/// </summary>
		private static volatile WelrarexSdk instance;
	}
}
