/*
 * Maps the version reply, with host, SDK, recognition module, matching module and camera version
 * strings plus the shared status block, to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Every version field is a string, so with the Ignore option a null version is left out of the
	/// output entirely rather than written as a JSON null.
	/// </summary>
	public class GetVersionReply
	{
		/// <summary>
		/// 主机版本号;
		/// </summary>
		[JsonProperty("machineVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string MachineVersion { get; set; }

		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		/// <summary>
		/// SDK版本号;
		/// </summary>
		[JsonProperty("sdkVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string SdkVersion { get; set; }

		/// <summary>
		/// 识别模块版本号;
		/// </summary>
		[JsonProperty("identifyVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string IdentifyVersion { get; set; }

		/// <summary>
		/// 比对模块版本号;
		/// </summary>
		[JsonProperty("matchingVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string MatchingVersion { get; set; }

		/// <summary>
		/// 相机版本号;
		/// </summary>
		[JsonProperty("cameraVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string CameraVersion { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		/// <summary>
		/// A JSON null literal gives back a null reply, while a null jsonStr is rejected by
		/// JsonConvert with an ArgumentNullException; a missing version key leaves that property
		/// null.
		/// </summary>
		public static GetVersionReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<GetVersionReply>(jsonStr, ConverterJSON.Settings);
		}
	}

}
