/*
 * Carries the device-information reply as a JSON-mapped object: a demo flag, device serial, shop
 * code, activation details, an activation expiry value and the shared status block. ToString,
 * ToJson and FromJson all go through JsonConvert with the same ConverterJSON.Settings, so text
 * produced here reads back with the same rules.
 */
using System;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using System;
	using Newtonsoft.Json;

	/// <summary>
	/// IsDemo and ActivateExpireDate are value types and can never be null, so the Ignore option
	/// never drops them; whether false or 0 is written depends on the default-value handling in
	/// ConverterJSON.Settings.
	/// </summary>
	public class GetDeviceInfoReply
	{
		/// <summary>
		/// 是否为演示机;
		/// </summary>
		[JsonProperty("isDemo", NullValueHandling = NullValueHandling.Ignore)]
		public bool IsDemo { get; set; }

		/// <summary>
		/// 设备识别号(厂商后台生成);
		/// </summary>
		[JsonProperty("deviceSn", NullValueHandling = NullValueHandling.Ignore)]
		public string DeviceSn { get; set; }

		/// <summary>
		/// 门店编码;
		/// </summary>
		[JsonProperty("shopCode", NullValueHandling = NullValueHandling.Ignore)]
		public string ShopCode { get; set; }

        /// <summary>
		/// 激活信息;
		/// </summary>
        [JsonProperty("activateInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ActivateInfo ActivateInfo { get; set; }

		/// <summary>
		/// 激活到期时间;
		/// </summary>
		[JsonProperty("activateExpireDate", NullValueHandling = NullValueHandling.Ignore)]
		public UInt64 ActivateExpireDate { get; set; }

		/// <summary>
		/// status;
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public PublicReply Status { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static GetDeviceInfoReply FromJson(string jsonStr)
		{
			// Any key missing from the input leaves its property at the default: null for
			// references, false or 0 for the value types.
			return JsonConvert.DeserializeObject<GetDeviceInfoReply>(jsonStr, ConverterJSON.Settings);
		}
	}

}
