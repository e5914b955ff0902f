/*
 * Builds the study-mode marking request: sale details, a list of recognition IDs, base64 JPEG or
 * PNG images, and the product the features belong to, mapped to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	/// <summary>
	/// All four properties are reference types, so each one left null is dropped from the output;
	/// the lists are sent as given, and nothing here ties the lengths of IdentifyIDList and ImgList
	/// together.
	/// </summary>
	public class StudyModeMarkRequest
	{
		/// <summary>
		/// 商品销售信息;
		/// </summary>
		[JsonProperty("pluSaleInfo", NullValueHandling = NullValueHandling.Ignore)]
		public PluSaleInfo PluSaleInfo { get; set; }

		/// <summary>
		/// 识别ID 列表;
		/// </summary>
		[JsonProperty("identifyIDList", NullValueHandling = NullValueHandling.Ignore)]
		public List<long> IdentifyIDList { get; set; }

		/// <summary>
		/// base64编码的JPEG/PNG;
		/// </summary>
		[JsonProperty("imgList", NullValueHandling = NullValueHandling.Ignore)]
		public List<string> ImgList { get; set; }

		/// <summary>
		/// 特征归属的商品;
		/// </summary>
		[JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
		public PluInfo Plu { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static StudyModeMarkRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<StudyModeMarkRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
