/*
 * Maps the product-matching reply: the shared status block and a list of match candidates, each
 * one a PluMatchInfo.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	/// <summary>
	/// ResultList comes back null, not empty, when the reply has no resultList key, so test it for
	/// null before reading Count to tell one match from several.
	/// </summary>
	public class PluMatchReply
	{
		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		/// <summary>
		/// 商品匹配结果列表,resultList.size()等于1表示成功匹配到一个商品，resultList.size()大于1表示成功匹配到多个商品;
		/// </summary>
		[JsonProperty("resultList", NullValueHandling = NullValueHandling.Ignore)]
		public List<PluMatchInfo> ResultList { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PluMatchReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluMatchReply>(jsonStr, ConverterJSON.Settings);
		}
	}

}
