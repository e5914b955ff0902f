/*
 * Builds the set-performance-mode request, holding only the chosen mode, and converts it to and
 * from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Mode is an enum, so a request whose Mode was never set still holds the 0 value of
	/// PerformanceModeType rather than nothing.
	/// </summary>
	public class SetPerformanceModeRequest
	{
		/// <summary>
		/// 性能模式;
		/// </summary>
		[JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
		public PerformanceModeType Mode { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static SetPerformanceModeRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<SetPerformanceModeRequest>(jsonStr, ConverterJSON.Settings);
		}
	}
}
