namespace com.welrarex.opensdk.@internal
{
	/// <summary>
	/// The header of a callback sent by the gateway, read by fastjson through the setters.
	/// </summary>
	public class CallBackRequestHeader : global::java.lang.Object
	{
		/// <summary>
		/// A plain holder. Each field stays null until its setter runs, nothing is validated, and
		/// requestTime is kept as the raw string.
		/// </summary>
		private string appId;

		private string requestId;

		private string requestTime;

		private string signData;

		private string fmPwdKey;

		public CallBackRequestHeader() : base()
		{
		}

		public virtual string getAppId()
		{
			return this.appId;
		}

		public virtual void setAppId(string appId)
		{
			this.appId = appId;
		}

		public virtual string getRequestId()
		{
			return this.requestId;
		}

		public virtual void setRequestId(string requestId)
		{
			this.requestId = requestId;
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

		public virtual string getFmPwdKey()
		{
			return this.fmPwdKey;
		}

		public virtual void setFmPwdKey(string fmPwdKey)
		{
			this.fmPwdKey = fmPwdKey;
		}
	}
}
