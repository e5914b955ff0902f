/*
 * Builds the product sync request: a list of product status entries, which per the field note must
 * cover every product, plus a demo flag.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	/// <summary>
	/// A null PluList is dropped from the output, but IsDemo is a bool that Ignore never removes;
	/// when omitted from the input it reads back as false.
	/// </summary>
	public class PluSyncRequest
	{
		/// <summary>
		/// 商品列表（列表要包含所有商品）;
		/// </summary>
		[JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
		public List<PluStatusInfo> PluList { get; set; }

		/// <summary>
		/// 是否为演示商品（体验版商品）;
		/// </summary>
		[JsonProperty("isDemo", NullValueHandling = NullValueHandling.Ignore)]
		public bool IsDemo { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PluSyncRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluSyncRequest>(jsonStr, ConverterJSON.Settings);
		}
	}
}
