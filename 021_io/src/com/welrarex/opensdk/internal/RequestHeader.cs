/*
 * Stores request header values as plain strings, with getters and setters that assign directly and
 * check nothing. Both constructors first give every field a default, so a fresh header has no null
 * fields. The default is empty text, except charset "UTF-8" and version "1.0.0". The five-argument
 * constructor then overwrites five of those fields with its arguments, which may be null. Because
 * the defaults are written out in each constructor, a new field or a changed default needs both
 * constructors edited.
 */
namespace com.welrarex.opensdk.@internal
{
	/// <summary>
	/// Holds the header fields of a request envelope, all as strings. Every public setter takes one
	/// string. That is the form WelrarexRequest.setRequestParam looks up by reflection, so renaming a
	/// setter or changing its parameter type changes which param names that method accepts.
	/// </summary>
	public class RequestHeader : global::java.lang.Object
	{
		
		/// <summary>
		/// No format is enforced. The setter stores whatever text it receives, and a default header
		/// carries empty text.
		/// </summary>
		private string requestTime;

		
		private string signData;

		
		/// <summary>
		/// Starts as "UTF-8" in both constructors. setCharset replaces it without checking that the
		/// name is a known charset.
		/// </summary>
		private string charset;

		
		private string requestId;

		
		private string appId;

		
		/// <summary>
		/// Starts as "1.0.0" in both constructors, the only field besides charset with a non-empty
		/// default.
		/// </summary>
		private string version;

		
		private string fmKey;

		
		private string appSecret;

		
		/// <summary>
		/// One of the five fields the five-argument constructor fills from its arguments, along
		/// with userId, userDevIp, srcSysIp and devFpId.
		/// </summary>
		private string accessToken;

		
		private string userId;

		
		private string userDevIp;

		
		private string srcSysIp;

		
		private string devFpId;

		
		private string reserve;

		
		private string reqChanType;

		
		private string reqChan;

		
		private string srcSysId;

		
		private string srcSysDevId;

		
		/// <summary>
		/// The devData fields are independent strings. Values such as devDataPosX, devDataPosY,
		/// devDataIsCrack and devDataIsWifi are stored as text, so the caller chooses their format.
		/// </summary>
		private string devDataId;

		
		private string devDataAppVersion;

		
		private string devDataDevType;

		
		private string devDataOsVersion;

		
		private string devDataIsCrack;

		
		private string devDataPosX;

		
		private string devDataPosY;

		
		private string devDataPhoneNo;

		
		private string devDataIsWifi;

		
		private string devDataBrand;

		
		private string devDataClientInfo;

		/// <summary>
		/// Arguments come in the order accessToken, userId, userDevIp, srcSysIp, devFpId. All five
		/// are strings, so swapping two of them still compiles.
		/// </summary>
		public RequestHeader(string accessToken, string userId, string userDevIp, string srcSysIp, string devFpId) : base()
		{
			// Every field gets its default first, so the fields not covered by the arguments end
			// up with the same values as in the no-argument constructor.
			this.requestTime = "";
			this.signData = "";
			this.charset = "UTF-8";
			this.requestId = "";
			this.appId = "";
			this.version = "1.0.0";
			this.fmKey = "";
			this.appSecret = "";
			// Set to empty here and then replaced by the accessToken argument below.
			this.accessToken = "";
			this.userId = "";
			this.userDevIp = "";
			this.srcSysIp = "";
			this.devFpId = "";
			this.reserve = "";
			this.reqChanType = "";
			this.reqChan = "";
			this.srcSysId = "";
			this.srcSysDevId = "";
			this.devDataId = "";
			this.devDataAppVersion = "";
			this.devDataDevType = "";
			this.devDataOsVersion = "";
			this.devDataIsCrack = "";
			this.devDataPosX = "";
			this.devDataPosY = "";
			this.devDataPhoneNo = "";
			this.devDataIsWifi = "";
			this.devDataBrand = "";
			this.devDataClientInfo = "";
			// These overwrite the defaults with the arguments as given, so a null argument leaves
			// that field null, unlike a header built with the no-argument constructor.
			this.accessToken = accessToken;
			this.userId = userId;
			this.userDevIp = userDevIp;
			this.srcSysIp = srcSysIp;
			this.devFpId = devFpId;
		}

		
		public virtual string getReqChanType()
		{
			return this.reqChanType;
		}

		
		/// <summary>
		/// Like every setter here, it takes one String, the shape setRequestParam looks for. A call
		/// with paramName "reqChanType" reaches this method if toUpperCaseFirstOne capitalises only
		/// the first letter.
		/// </summary>
		public virtual void setReqChanType(string reqChanType)
		{
			this.reqChanType = reqChanType;
		}

		
		public virtual string getReqChan()
		{
			return this.reqChan;
		}

		
		public virtual void setReqChan(string reqChan)
		{
			this.reqChan = reqChan;
		}

		
		public virtual string getSrcSysId()
		{
			return this.srcSysId;
		}

		
		public virtual void setSrcSysId(string srcSysId)
		{
			this.srcSysId = srcSysId;
		}

		
		public virtual string getSrcSysDevId()
		{
			return this.srcSysDevId;
		}

		
		public virtual void setSrcSysDevId(string srcSysDevId)
		{
			this.srcSysDevId = srcSysDevId;
		}

		
		public virtual string getDevDataId()
		{
			return this.devDataId;
		}

		
		public virtual void setDevDataId(string devDataId)
		{
			this.devDataId = devDataId;
		}

		
		public virtual string getDevDataAppVersion()
		{
			return this.devDataAppVersion;
		}

		
		public virtual void setDevDataAppVersion(string devDataAppVersion)
		{
			this.devDataAppVersion = devDataAppVersion;
		}

		
		public virtual string getDevDataDevType()
		{
			return this.devDataDevType;
		}

		
		public virtual void setDevDataDevType(string devDataDevType)
		{
			this.devDataDevType = devDataDevType;
		}

		
		public virtual string getDevDataOsVersion()
		{
			return this.devDataOsVersion;
		}

		
		public virtual void setDevDataOsVersion(string devDataOsVersion)
		{
			this.devDataOsVersion = devDataOsVersion;
		}

		
		public virtual string getDevDataIsCrack()
		{
			return this.devDataIsCrack;
		}

		
		public virtual void setDevDataIsCrack(string devDataIsCrack)
		{
			this.devDataIsCrack = devDataIsCrack;
		}

		
		public virtual string getDevDataPosX()
		{
			return this.devDataPosX;
		}

		
		public virtual void setDevDataPosX(string devDataPosX)
		{
			this.devDataPosX = devDataPosX;
		}

		
		public virtual string getDevDataPosY()
		{
			return this.devDataPosY;
		}

		
		public virtual void setDevDataPosY(string devDataPosY)
		{
			this.devDataPosY = devDataPosY;
		}

		
		public virtual string getDevDataPhoneNo()
		{
			return this.devDataPhoneNo;
		}

		
		public virtual void setDevDataPhoneNo(string devDataPhoneNo)
		{
			this.devDataPhoneNo = devDataPhoneNo;
		}

		
		public virtual string getDevDataIsWifi()
		{
			return this.devDataIsWifi;
		}

		
		public virtual void setDevDataIsWifi(string devDataIsWifi)
		{
			this.devDataIsWifi = devDataIsWifi;
		}

		
		public virtual string getDevDataBrand()
		{
			return this.devDataBrand;
		}

		
		public virtual void setDevDataBrand(string devDataBrand)
		{
			this.devDataBrand = devDataBrand;
		}

		
		public virtual string getDevDataClientInfo()
		{
			return this.devDataClientInfo;
		}

		
		public virtual void setDevDataClientInfo(string devDataClientInfo)
		{
			this.devDataClientInfo = devDataClientInfo;
		}

		
		public virtual string getFmKey()
		{
			return this.fmKey;
		}

		
		public virtual void setFmKey(string fmKey)
		{
			this.fmKey = fmKey;
		}

		
		public virtual string getAppSecret()
		{
			return this.appSecret;
		}

		
		public virtual void setAppSecret(string appSecret)
		{
			this.appSecret = appSecret;
		}

		
		public virtual string getAccessToken()
		{
			return this.accessToken;
		}

		
		/// <summary>
		/// Can set accessToken later, even when the five-argument constructor stored null in it.
		/// </summary>
		public virtual void setAccessToken(string accessToken)
		{
			this.accessToken = accessToken;
		}

		
		public virtual string getUserId()
		{
			return this.userId;
		}

		
		public virtual void setUserId(string userId)
		{
			this.userId = userId;
		}

		
		public virtual string getUserDevIp()
		{
			return this.userDevIp;
		}

		
		public virtual void setUserDevIp(string userDevIp)
		{
			this.userDevIp = userDevIp;
		}

		
		public virtual string getSrcSysIp()
		{
			return this.srcSysIp;
		}

		
		public virtual void setSrcSysIp(string srcSysIp)
		{
			this.srcSysIp = srcSysIp;
		}

		
		public virtual string getDevFpId()
		{
			return this.devFpId;
		}

		
		public virtual void setDevFpId(string devFpId)
		{
			this.devFpId = devFpId;
		}

		
		public virtual string getReserve()
		{
			return this.reserve;
		}

		
		public virtual void setReserve(string reserve)
		{
			this.reserve = reserve;
		}

		
		public virtual string getRequestTime()
		{
			return this.requestTime;
		}

		
		public virtual void setRequestTime(string requestTime)
		{
			this.requestTime = requestTime;
		}

		
		public virtual string getSignData()
		{
			return this.signData;
		}

		
		public virtual void setSignData(string signData)
		{
			this.signData = signData;
		}

		
		public virtual string getRequestId()
		{
			return this.requestId;
		}

		
		/// <summary>
		/// Replaces the empty default. The class does not generate an id on its own.
		/// </summary>
		public virtual void setRequestId(string requestId)
		{
			this.requestId = requestId;
		}

		
		public virtual string getAppId()
		{
			return this.appId;
		}

		
		public virtual void setAppId(string appId)
		{
			this.appId = appId;
		}

		
		public virtual string getVersion()
		{
			return this.version;
		}

		
		/// <summary>
		/// Replaces the "1.0.0" default. The value is not checked.
		/// </summary>
		public virtual void setVersion(string version)
		{
			this.version = version;
		}

		
		public virtual string getCharset()
		{
			return this.charset;
		}

		
		public virtual void setCharset(string charset)
		{
			this.charset = charset;
		}

		/// <summary>
		/// Uses the same defaults as the five-argument constructor, with accessToken, userId,
		/// userDevIp, srcSysIp and devFpId left empty. WelrarexRequest(object) builds its header with
		/// this constructor.
		/// </summary>
		public RequestHeader() : base()
		{
			// Same defaults as the five-argument constructor. A change to one list must be copied
			// to the other to keep both kinds of header alike.
			this.requestTime = "";
			this.signData = "";
			this.charset = "UTF-8";
			this.requestId = "";
			this.appId = "";
			this.version = "1.0.0";
			this.fmKey = "";
			this.appSecret = "";
			this.accessToken = "";
			this.userId = "";
			this.userDevIp = "";
			this.srcSysIp = "";
			this.devFpId = "";
			this.reserve = "";
			this.reqChanType = "";
			this.reqChan = "";
			this.srcSysId = "";
			this.srcSysDevId = "";
			this.devDataId = "";
			this.devDataAppVersion = "";
			this.devDataDevType = "";
			this.devDataOsVersion = "";
			this.devDataIsCrack = "";
			this.devDataPosX = "";
			this.devDataPosY = "";
			this.devDataPhoneNo = "";
			this.devDataIsWifi = "";
			this.devDataBrand = "";
			this.devDataClientInfo = "";
		}
	}
}
