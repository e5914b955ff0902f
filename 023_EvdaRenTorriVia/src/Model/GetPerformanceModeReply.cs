/*
 * Maps the reply that reports the current performance mode, pairing the shared status block with a
 * mode value, to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	public class GetPerformanceModeReply
	{
		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		
		/// <summary>
		/// Mode is an enum and never null, so Ignore has no effect on it; if the input lacks mode
		/// it stays at the enum's 0 value.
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

		public static GetPerformanceModeReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<GetPerformanceModeReply>(jsonStr, ConverterJSON.Settings);
		}
	}
}
