/*
 * Holds the header fields of a response as strings. Each starts as empty text, except charset,
 * which starts as "UTF-8". WelrarexResponse reads these through its pass-through getters and
 * prints them through toString, which writes the fields out by hand as the opening part of a JSON
 * object. A field added here appears in that text only if toString is extended to write it.
 */
namespace com.welrarex.opensdk.@internal
{
	public class ResponseHeader : global::java.lang.Object
	{
		
		private string responseTime;

		
		private string responseId;

		
		/// <summary>
		/// Carried as text only. Nothing in this class computes or checks it.
		/// </summary>
		private string signData;

		
		/// <summary>
		/// Defaults to "UTF-8", matching the request header.
		/// </summary>
		private string charset;

		
		private string requestId;

		
		private string appId;

		
		/// <summary>
		/// WelrarexResponse.getErrorCode reads this field. Because it defaults to empty, a response
		/// with no code set reads as "" rather than null.
		/// </summary>
		private string errorCode;

		
		/// <summary>
		/// Read by WelrarexResponse.getErrorMsg. It is empty by default, so a check for a message
		/// should test for empty text as well as null.
		/// </summary>
		private string errorMsg;

		
		private string accessToken;

		
		/// <summary>
		/// Read by WelrarexResponse.getCallbackUrl.
		/// </summary>
		private string callbackUrl;

		
		private string reserve;

		
		/// <summary>
		/// Last key in toString's output, written just before the header's own closing brace.
		/// </summary>
		private string fmKey;

		/// <summary>
		/// Filling every field means a fresh header prints "" for each value in both toString and
		/// getHeaderString.
		/// </summary>
		public ResponseHeader() : base()
		{
			this.responseTime = "";
			this.responseId = "";
			this.signData = "";
			this.charset = "UTF-8";
			this.requestId = "";
			this.appId = "";
			this.errorCode = "";
			this.errorMsg = "";
			this.accessToken = "";
			this.callbackUrl = "";
			this.reserve = "";
			this.fmKey = "";
		}

		
		public virtual string getAccessToken()
		{
			return this.accessToken;
		}

		
		public virtual void setAccessToken(string accessToken)
		{
			this.accessToken = accessToken;
		}

		
		public virtual string getCallbackUrl()
		{
			return this.callbackUrl;
		}

		
		public virtual void setCallbackUrl(string callbackUrl)
		{
			this.callbackUrl = callbackUrl;
		}

		
		public virtual string getReserve()
		{
			return this.reserve;
		}

		
		public virtual void setReserve(string reserve)
		{
			this.reserve = reserve;
		}

		
		public virtual string getFmKey()
		{
			return this.fmKey;
		}

		
		public virtual void setFmKey(string fmKey)
		{
			this.fmKey = fmKey;
		}

		
		public virtual string getResponseTime()
		{
			return this.responseTime;
		}

		
		public virtual void setResponseTime(string responseTime)
		{
			this.responseTime = responseTime;
		}

		
		public virtual string getResponseId()
		{
			return this.responseId;
		}

		
		public virtual void setResponseId(string responseId)
		{
			this.responseId = responseId;
		}

		
		public virtual string getSignData()
		{
			return this.signData;
		}

		
		public virtual void setSignData(string signData)
		{
			this.signData = signData;
		}

		
		public virtual string getCharset()
		{
			return this.charset;
		}

		
		public virtual void setCharset(string charset)
		{
			this.charset = charset;
		}

		
		public virtual string getRequestId()
		{
			return this.requestId;
		}

		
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

		
		public virtual string getErrorCode()
		{
			return this.errorCode;
		}

		
		/// <summary>
		/// Storing null here makes WelrarexResponse.getErrorCode return null instead of the empty
		/// default.
		/// </summary>
		public virtual void setErrorCode(string errorCode)
		{
			this.errorCode = errorCode;
		}

		
		public virtual string getErrorMsg()
		{
			return this.errorMsg;
		}

		
		public virtual void setErrorMsg(string errorMsg)
		{
			this.errorMsg = errorMsg;
		}

		/// <summary>
		/// Builds the header as JSON text by hand. Each value is written between quotes as it
		/// stands, so a null field prints as "null" inside quotes. Only the header's own brace is
		/// closed. The outer object opened by {"header": stays open for WelrarexResponse.toString to
		/// append the body and the final brace.
		/// </summary>
		public override string toString()
		{
			// Keys are written in the order the fields are declared. getHeaderString builds its
			// text with fastjson instead, so the two texts may differ in key order and spacing.
			return new global::java.lang.StringBuilder("{\"header\":{\"responseTime\":\"").append(this.responseTime).append("\"").append(", \"responseId\":").append("\"").append(this.responseId).append("\"").append(", \"signData\":").append("\"").append(this.signData).append("\"").append(", \"charset\":").append("\"").append(this.charset).append("\"").append(", \"requestId\":").append("\"").append(this.requestId).append("\"").append(", \"appId\":").append("\"").append(this.appId).append("\"").append(", \"errorCode\":").append("\"").append(this.errorCode).append("\"").append(", \"errorMsg\":").append("\"").append(this.errorMsg).append("\"").append(", \"accessToken\":").append("\"").append(this.accessToken).append("\"").append(", \"callbackUrl\":").append("\"").append(this.callbackUrl).append("\"").append(", \"reserve\":").append("\"").append(this.reserve).append("\"").append(", \"fmKey\":").append("\"").append(this.fmKey).append("\"").append("}").toString();
		}
	}
}
