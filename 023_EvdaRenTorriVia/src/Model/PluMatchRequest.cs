/*
 * Builds the product-matching request, which holds an optional list of products to match against,
 * and converts it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	public class PluMatchRequest
	{		
		/// <summary>
		/// 匹配指定商品信息，如果为空则匹配所有商品，返回所有匹配结果;
		/// </summary>
		[JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
		public List<PluInfo> PluList { get; set; }

        public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// A null PluList drops the key entirely and yields {}, whereas an empty list is written as
		/// [].
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PluMatchRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluMatchRequest>(jsonStr, ConverterJSON.Settings);
		}
	}
}
