/*
 * Builds the request that loads study data: a mode, the base64 data and its MD5 digest, converted
 * to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// No digest is computed here, so callers fill StudyDataMd5 themselves to match StudyData; Mode
	/// cannot be null and holds the enum's 0 value if never set.
	/// </summary>
	public class SetStudyDataRequest
	{
		/// <summary>
		/// 学习模式;
		/// </summary>
		[JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
		public SetStudyModeType Mode { get; set; }

		/// <summary>
		/// base64格式的学习数据;
		/// </summary>
		[JsonProperty("studyData", NullValueHandling = NullValueHandling.Ignore)]
		public string StudyData { get; set; }

		/// <summary>
		/// studyData的md5值，用于校验有效性;
		/// </summary>
		[JsonProperty("studyDataMd5", NullValueHandling = NullValueHandling.Ignore)]
		public string StudyDataMd5 { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static SetStudyDataRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<SetStudyDataRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
