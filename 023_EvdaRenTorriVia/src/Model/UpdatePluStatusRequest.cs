/*
 * Builds the request that updates product status, holding a list of PluStatusInfo entries, and
 * converts it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class UpdatePluStatusRequest
	{
		/// <summary>
		/// PluStatusInfo;
		/// </summary>
		[JsonProperty("pluStatusList", NullValueHandling = NullValueHandling.Ignore)]
		public List<PluStatusInfo> PluStatusList { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static UpdatePluStatusRequest FromJson(string jsonStr)
		{
			// The wire key here is pluStatusList, unlike pluList in the sync request, so a payload
			// that uses pluList does not fill PluStatusList.
			return JsonConvert.DeserializeObject<UpdatePluStatusRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
