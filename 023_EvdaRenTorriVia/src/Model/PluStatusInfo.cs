/*
 * Pairs a product reference with its on-sale and locked flags, converted to and from JSON; the
 * sync and status-update requests send lists of it.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// 商品状态信息;
	/// </summary>
	public class PluStatusInfo
	{
		/// <summary>
		/// 商品信息;
		/// </summary>
		[JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
		public PluInfo Plu { get; set; }

		/// <summary>
		/// 是否在售;
		/// </summary>
		[JsonProperty("isSale", NullValueHandling = NullValueHandling.Ignore)]
		public bool IsSale { get; set; }

		/// <summary>
		/// 是否上锁;
		/// </summary>
		[JsonProperty("isLock", NullValueHandling = NullValueHandling.Ignore)]
		public bool IsLock { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// IsSale and IsLock cannot be null, so Ignore only ever drops plu; a default instance has
		/// both flags false and Plu null.
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static PluStatusInfo FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<PluStatusInfo>(jsonStr, ConverterJSON.Settings);
		}
	}

}
