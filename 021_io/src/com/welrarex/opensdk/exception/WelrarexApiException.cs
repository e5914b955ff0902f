using System.Runtime.Serialization;

namespace com.welrarex.opensdk.exception
{
	/// <summary>
	/// An SDK failure with the gateway's error code (e.g. OP00011005) and message.
	/// </summary>
	[System.Serializable]
	public class WelrarexApiException : java.lang.Exception
	{
		private string errorCode;

		private string errorMsg;

		/// <summary>
		/// The message joins both parts with a colon, e.g. "OP00011005:" followed by the text.
		/// </summary>
		public WelrarexApiException(string errorCode, string errorMsg) : base(errorCode + ":" + errorMsg)
		{
			this.errorCode = errorCode;
			this.errorMsg = errorMsg;
		}

		/// <summary>
		/// errorCode stays null here, so getErrorCode can return null.
		/// </summary>
		public WelrarexApiException(string errorMsg) : base(errorMsg)
		{
			this.errorMsg = errorMsg;
		}

		protected WelrarexApiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public virtual string getErrorCode()
		{
			return this.errorCode;
		}

		public virtual string getErrorMsg()
		{
			return this.errorMsg;
		}
	}
}
