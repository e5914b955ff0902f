/*
 * Device and version details read from JSON in which the C# names differ from the keys.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// BranchNo comes from clientID, BranchName from clientName, and the four version fields from
    /// engine, firmware, sdk and sync. Every field, including the sync hash, is kept as a string.
    /// </summary>
    public class BaiLunSiDeviceInfoDto
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        [JsonProperty(PropertyName = "clientID")]
        public string BranchNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        [JsonProperty(PropertyName = "clientName")]
        public string BranchName { get; set; }

        /// <summary>
        /// 引擎版本号
        /// </summary>
        [JsonProperty(PropertyName = "engine")]
        public string EngineVersion { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        [JsonProperty(PropertyName = "firmware")]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// sdk版本号
        /// </summary>
        [JsonProperty(PropertyName = "sdk")]
        public string SdkVersion { get; set; }

        /// <summary>
        /// 资源包数据的md5
        /// </summary>
        [JsonProperty(PropertyName = "sync")]
        public string SyncVersion { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [JsonProperty(PropertyName = "deviceType")]
        public string DeviceType { get; set; }

        /// <summary>
        /// 设备sn码
        /// </summary>
        [JsonProperty(PropertyName = "sn")]
        public string SnCode { get; set; }
    }
}
