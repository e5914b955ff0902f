/*
 * Builds the switch-output request carrying a single on/off flag, converted to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Open is a bool and cannot be null, so Ignore never removes it; when the input omits open it
	/// reads back as false.
	/// </summary>
	public class SwitchOutputOptRequest
	{
		/// <summary>
		/// 是否打开;
		/// </summary>
		[JsonProperty("open", NullValueHandling = NullValueHandling.Ignore)]
		public bool Open { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static SwitchOutputOptRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<SwitchOutputOptRequest>(jsonStr, ConverterJSON.Settings);
		}
	}
}
