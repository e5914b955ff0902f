/*
 * Holds a shop's name, contact person and phone number as strings, converted to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// 门店信息;
	/// </summary>
	public class ShopBaseInfo
	{
		/// <summary>
		/// 门店名称;
		/// </summary>
		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		/// <summary>
		/// 门店联系人;
		/// </summary>
		[JsonProperty("contact", NullValueHandling = NullValueHandling.Ignore)]
		public string Contact { get; set; }

		/// <summary>
		/// 门店联系电话;
		/// </summary>
		[JsonProperty("phone", NullValueHandling = NullValueHandling.Ignore)]
		public string Phone { get; set; }		

		public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// Each field is a string, so any field left null disappears from the output, and a fresh
		/// instance serializes as {}.
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static ShopBaseInfo FromJson(string jsonStr)
		{
			// Keys the input lacks leave the matching property null.
			return JsonConvert.DeserializeObject<ShopBaseInfo>(jsonStr, ConverterJSON.Settings);
		}
	}

}
