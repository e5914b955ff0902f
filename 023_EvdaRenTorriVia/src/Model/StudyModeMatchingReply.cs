using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// Reply to a learning-mode match: a recognition ID, image data and a status.
	/// </summary>
	public class StudyModeMatchingReply
	{
		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		/// <summary>
		/// 识别ID;
		/// </summary>
		[JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
		public long IdentifyID { get; set; }

		/// <summary>
		/// imgData;
		/// </summary>
		[JsonProperty("imgData", NullValueHandling = NullValueHandling.Ignore)]
		public byte[] ImgData { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// IdentifyID is a value type, so it is always written; 0 appears as 0.
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		/// <summary>
		/// Missing numbers come back as 0.
		/// </summary>
		public static StudyModeMatchingReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<StudyModeMatchingReply>(jsonStr, ConverterJSON.Settings);
		}
	}

}
