/*
 * Describes one match candidate, namely the product's status details and a list of image strings,
 * and maps it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	/// <summary>
	/// 商品匹配结果;
	/// </summary>
	public class PluMatchInfo
	{
		/// <summary>
		/// 商品匹配详情;
		/// </summary>
		[JsonProperty("pluStatusInfo", NullValueHandling = NullValueHandling.Ignore)]
		public PluStatusInfo PluStatusInfo { get; set; }

		/// <summary>
		/// 商品图片;
		/// </summary>
		[JsonProperty("iconList", NullValueHandling = NullValueHandling.Ignore)]
		public List<string> IconList { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		/// <summary>
		/// A missing iconList key leaves IconList null rather than empty, so code that iterates it
		/// needs a null check; an empty JSON array gives an empty list.
		/// </summary>
		public static PluMatchInfo FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluMatchInfo>(jsonStr, ConverterJSON.Settings);
		}
	}

}
