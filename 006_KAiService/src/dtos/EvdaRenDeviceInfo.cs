/*
 * Device identity for EvdaRen: a serial number, a shop code, and a nested activation holding a
 * cdKey. The expiry date is kept as a string and is never parsed here.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class EvdaRenDeviceInfo
    {
        [JsonProperty(PropertyName = "deviceSn")]
        public string DeviceSn { get; set; }
        [JsonProperty(PropertyName = "shopCode")]
        public string ShopCode { get; set; }
        [JsonProperty(PropertyName = "activateInfo")]
        public EvdaRenDeviceActivateInfo ActivateInfo { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        [JsonProperty(PropertyName = "activateExpireDate")]
        public string ActivateExpireDate { get; set; }
    }

    /// <summary>
    /// Holds only the cdKey, under activateInfo, which matches the nesting of the activation
    /// request.
    /// </summary>
    public class EvdaRenDeviceActivateInfo
    {
        [JsonProperty(PropertyName = "cdKey")]
        public string CdKey { get; set; }
    }
}
