/*
 * Holds a response made of a ResponseHeader and a body of any type, and turns them into text or
 * typed values. The body can be read as pretty-printed JSON text, parsed into a Map, or parsed
 * into a given class. Each parse failure becomes a WelrarexApiException with its own code.
 * toString joins the text from ResponseHeader.toString, which leaves its outer brace open, to the
 * body text. The pass-through getters read from the header, which no constructor sets, so
 * setHeader or a deserializer must fill it before they are called.
 */
namespace com.welrarex.opensdk
{
	public class WelrarexResponse : global::java.lang.Object
	{
		
		private global::com.welrarex.opensdk.@internal.ResponseHeader header;

		
		/// <summary>
		/// Marked jsonDirect like the request body, so fastjson writes a string value held here as
		/// raw JSON.
		/// </summary>
		[global::com.alibaba.fastjson.annotation.JSONFieldAttribute(jsonDirect = true)]
		private object body;

		public virtual string getBodyString()
		{
			// For a String body, toJSONString produces a quoted, escaped JSON string, and
			// unescapeJava turns sequences such as \" and \n back into plain characters. For an
			// object body, PrettyFormat indents the output. A String body {"a":1} becomes
			// "{\"a\":1}" and then "{"a":1}", with the outer quotes still there.
			return global::org.apache.commons.text.StringEscapeUtils.unescapeJava(global::com.alibaba.fastjson.JSON.toJSONString(this.body, new global::com.alibaba.fastjson.serializer.SerializerFeature[]
			{
				global::com.alibaba.fastjson.serializer.SerializerFeature.PrettyFormat
			}));
		}

		public virtual global::com.welrarex.opensdk.@internal.ResponseHeader getHeader()
		{
			return this.header;
		}

		public WelrarexResponse() : base()
		{
		}

		/// <summary>
		/// Parses the body's text as a JSON object into a Map. String.valueOf turns a null body
		/// into the text "null". Any Java exception from parsing becomes WelrarexApiException
		/// OP00017001. Other exceptions propagate.
		/// </summary>
		[global::IKVM.Attributes.Throws(new string[]
		{
			"com.welrarex.opensdk.exception.WelrarexApiException"
		})]
		[global::IKVM.Attributes.Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/Object;>;")]
		public virtual global::java.util.Map getBody()
		{
			try
			{
				// String.valueOf lets a body that is already JSON text, or an object whose
				// toString gives JSON, go through the same parse.
				return (global::java.util.Map)global::com.alibaba.fastjson.JSON.parseObject(global::java.lang.String.valueOf(this.body), global::ikvm.@internal.ClassLiteral<global::java.util.Map>.Value);
			}
			catch (global::System.Exception e)
			{
				if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			string errorCode = "OP00017001";
			string errorMsg = "返回数据格式错误！";
			throw new global::com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
		}

		public virtual void setBody(object body)
		{
			this.body = body;
		}

		/// <summary>
		/// Parses the body's text into an instance of classz. Unlike getBody(), this uses the
		/// body's own toString, so a null body fails here. That failure, like any parse failure,
		/// becomes WelrarexApiException OP00010087 with the class named in the message.
		/// </summary>
		[global::IKVM.Attributes.Throws(new string[]
		{
			"com.welrarex.opensdk.exception.WelrarexApiException"
		})]
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>(Ljava/lang/Class<TT;>;)TT;")]
		public virtual object getBody(global::java.lang.Class classz)
		{
			try
			{
				return global::com.alibaba.fastjson.JSON.parseObject(global::java.lang.Object.instancehelper_toString(this.body), classz);
			}
			catch (global::System.Exception e)
			{
				if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			string errorCode = "OP00010087";
			// append(classz) uses the Class's own toString, so the message names it as "class " or
			// "interface " followed by its full name.
			string errorMsg = new global::java.lang.StringBuilder("转换出错，请检查该类:").append(classz).toString();
			throw new global::com.welrarex.opensdk.exception.WelrarexApiException(errorCode, errorMsg);
		}

		public virtual string getHeaderString()
		{
			// WriteMapNullValue keeps header fields whose value is null in the output as null
			// instead of dropping them.
			return global::org.apache.commons.text.StringEscapeUtils.unescapeJava(global::com.alibaba.fastjson.JSON.toJSONString(this.header, new global::com.alibaba.fastjson.serializer.SerializerFeature[]
			{
				global::com.alibaba.fastjson.serializer.SerializerFeature.WriteMapNullValue
			}));
		}

		public virtual void setHeader(global::com.welrarex.opensdk.@internal.ResponseHeader header)
		{
			this.header = header;
		}

		public override string toString()
		{
			string bodyString = this.getBodyString();
			// Expects getBodyString to start with a quote and end at its last quote, as it does
			// for a String body. With the text "{"a":1}", the substring from index 1 up to the
			// last quote gives {"a":1}.
			string unquotedBody = global::java.lang.String.instancehelper_substring(bodyString, 1, global::java.lang.String.instancehelper_lastIndexOf(bodyString, "\""));
			// ResponseHeader.toString does not close its outer brace, so this appends the body key
			// and the final "}", giving {"header":{...}, "body":{"a":1}}. A null header fails
			// here.
			return new global::java.lang.StringBuilder(global::java.lang.String.valueOf(this.header.toString())).append(", \"body\":").append(unquotedBody).append("}").toString();
		}

		/// <summary>
		/// This getter and the ones after it read the header directly, so each fails when no header
		/// has been set.
		/// </summary>
		public virtual string getErrorMsg()
		{
			return this.getHeader().getErrorMsg();
		}

		public virtual string getErrorCode()
		{
			return this.getHeader().getErrorCode();
		}

		public virtual string getAccessToken()
		{
			return this.getHeader().getAccessToken();
		}

		public virtual string getAppId()
		{
			return this.getHeader().getAppId();
		}

		public virtual string getCallbackUrl()
		{
			return this.getHeader().getCallbackUrl();
		}

		public virtual string getCharset()
		{
			return this.getHeader().getCharset();
		}

		public virtual string getRequestId()
		{
			return this.getHeader().getRequestId();
		}

		public virtual string getResponseId()
		{
			return this.getHeader().getResponseId();
		}

		public virtual string getResponseTime()
		{
			return this.getHeader().getResponseTime();
		}
	}
}
