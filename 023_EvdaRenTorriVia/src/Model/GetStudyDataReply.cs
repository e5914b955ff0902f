/*
 * Maps the reply carrying exported study data as a base64 string together with its MD5 digest and
 * the shared status block, to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// The class only carries the digest: nothing in it computes or compares StudyDataMd5, so any
	/// check of StudyData against it has to be done by the caller.
	/// </summary>
	public class GetStudyDataReply
	{
		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		/// <summary>
		/// base64学习数据;
		/// </summary>
		[JsonProperty("studyData", NullValueHandling = NullValueHandling.Ignore)]
		public string StudyData { get; set; }


		/// <summary>
		/// studyDataMd5值(防止客户串台门店);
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

		public static GetStudyDataReply FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<GetStudyDataReply>(jsonStr, ConverterJSON.Settings);
		}
	}

}
