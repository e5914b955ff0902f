/*
 * Holds a product reference made of a code and a name, converted to and from JSON; status,
 * matching, removal and marking messages nest it.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// 商品信息;
	/// </summary>
	public class PluInfo
	{
		/// <summary>
		/// 商品编码;
		/// </summary>
		[JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
		public string Code { get; set; }

		/// <summary>
		/// 商品名称;
		/// </summary>
		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		/// <summary>
		/// A field missing from the input stays null, and because of the Ignore option a null field
		/// is left out again when ToJson writes the object back.
		/// </summary>
		public static PluInfo FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluInfo>(jsonStr, ConverterJSON.Settings);
		}
	}

}
