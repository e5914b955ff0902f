/*
 * Builds the request naming the products whose study data is to be removed, as a list of product
 * references, and converts it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class RemovePluStudyDataRequest
	{
		/// <summary>
		/// 商品列表;
		/// </summary>
		[JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
		public List<PluInfo> PluList { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// A null PluList is omitted, so ToJson then returns an empty object with no pluList key.
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static RemovePluStudyDataRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<RemovePluStudyDataRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
