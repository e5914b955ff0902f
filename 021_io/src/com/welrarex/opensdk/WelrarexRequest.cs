/*
 * Wraps one request: a body of the Java generic type T, held as object, and a RequestHeader. The
 * one-argument constructor builds a default header, while the two-argument one stores whatever
 * header it gets, including null. setRequestParam writes string header fields by name through
 * reflection. It uses a shared CallerID, created on first use, for the lookup and the call.
 */
namespace com.welrarex.opensdk
{
	[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>Ljava/lang/Object;")]
	public class WelrarexRequest : global::java.lang.Object
	{
		
		/// <summary>
		/// fastjson's jsonDirect makes it write a string value of this field into the output as raw
		/// JSON text rather than as a quoted string.
		/// </summary>
		[global::IKVM.Attributes.Signature("TT;")]
		[global::com.alibaba.fastjson.annotation.JSONFieldAttribute(jsonDirect = true)]
		private object body;

		
		/// <summary>
		/// Stays null if the two-argument constructor is given null. setRequestParam then fails on
		/// getClass and ends in WelrarexApiException OP00013002.
		/// </summary>
		private global::com.welrarex.opensdk.@internal.RequestHeader header;

		/// <summary>
		/// One instance is shared by every WelrarexRequest and created by getCallerId.
		/// </summary>
		private static global::ikvm.@internal.CallerID callerId;

		public virtual global::com.welrarex.opensdk.@internal.RequestHeader getHeader()
		{
			return this.header;
		}

		[global::IKVM.Attributes.Signature("()TT;")]
		public virtual object getBody()
		{
			return this.body;
		}

		[global::IKVM.Attributes.Signature("(TT;)V")]
		public virtual void setBody(object body)
		{
			this.body = body;
		}

		public virtual void setHeader(global::com.welrarex.opensdk.@internal.RequestHeader header)
		{
			this.header = header;
		}

		[global::IKVM.Attributes.Signature("(TT;Lcom/welrarex/opensdk/internal/RequestHeader;)V")]
		public WelrarexRequest(object body, global::com.welrarex.opensdk.@internal.RequestHeader header) : base()
		{
			this.header = header;
			this.body = body;
		}

		[global::IKVM.Attributes.Signature("(TT;)V")]
		public WelrarexRequest(object body) : base()
		{
			this.body = body;
			this.header = new global::com.welrarex.opensdk.@internal.RequestHeader();
		}

		/// <summary>
		/// Sets one string field on the header of the request argument, not of this instance. It
		/// calls "set" plus paramName after WelrarexUtil.toUpperCaseFirstOne, and only setters taking
		/// one String match. Any Java exception from the lookup or the call, such as no matching
		/// setter, becomes WelrarexApiException OP00013002. Other exceptions propagate.
		/// </summary>
		[global::IKVM.Attributes.Throws(new string[]
		{
			"com.welrarex.opensdk.exception.WelrarexApiException"
		})]
		public virtual void setRequestParam(global::com.welrarex.opensdk.WelrarexRequest request, string paramName, string paramData)
		{
			try
			{
				string capitalizedName = global::com.welrarex.opensdk.util.WelrarexUtil.toUpperCaseFirstOne(paramName);
				global::java.lang.Class[] parameterTypes = new global::java.lang.Class[]
				{
					global::ikvm.@internal.ClassLiteral<global::java.lang.String>.Value
				};
				// getMethod finds only public methods, and the parameter list holds only
				// java.lang.String, so a setter taking another type does not match. If
				// toUpperCaseFirstOne turns "appId" into "AppId", this calls setAppId(paramData)
				// on the request's header.
				global::java.lang.Object.instancehelper_getClass(request.getHeader()).getMethod(new global::java.lang.StringBuilder("set").append(capitalizedName).toString(), parameterTypes, global::com.welrarex.opensdk.WelrarexRequest.getCallerId()).invoke(request.getHeader(), new object[]
				{
					paramData
				}, global::com.welrarex.opensdk.WelrarexRequest.getCallerId());
				return;
			}
			catch (global::System.Exception e)
			{
				if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			string errorCode = "OP00013002";
			string errorMsg = "设置的request参数名，参数值不符合规范";
			throw new global::com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
		}

		/// <summary>
		/// Creates the CallerID the first time it is asked for and returns that stored instance on
		/// later calls.
		/// </summary>
		private static global::ikvm.@internal.CallerID getCallerId()
		{
			if (callerId == null)
			{
				callerId = new global::com.welrarex.opensdk.WelrarexRequest.CallerIdImpl();
			}
			return callerId;
		}

		/// <summary>
		/// An empty CallerID subclass whose only role is to identify this class as the caller in
		/// the reflective getMethod and invoke calls.
		/// </summary>
		private sealed class CallerIdImpl : global::ikvm.@internal.CallerID
		{
			internal CallerIdImpl()
			{
			}
		}
	}
}
