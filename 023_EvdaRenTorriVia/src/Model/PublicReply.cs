/*
 * Holds the status block of message text and a reply code that the reply types here embed as their
 * status field.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Code is an enum and cannot be null; when the input omits code it stays at the enum's 0
	/// value, while a missing msg leaves Msg null.
	/// </summary>
	public class PublicReply
	{
		/// <summary>
		/// msg;
		/// </summary>
		[JsonProperty("msg", NullValueHandling = NullValueHandling.Ignore)]
		public string Msg { get; set; }

		/// <summary>
		/// ReplyCodeType;
		/// </summary>
		[JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
		public ReplyCodeType Code { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PublicReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PublicReply>(jsonStr, ConverterJSON.Settings);
		}
	}
}
