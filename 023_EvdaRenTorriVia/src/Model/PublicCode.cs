using Newtonsoft.Json;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 标品性能设置
    /// </summary>
    public partial class SetPerformanceModeRequest
    {
        /// <summary>
        /// 性能设置
        /// </summary>
        [JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
        public PerformanceModeType Mode { get; set; }
    }


    /// <summary>
    /// 性能模式查询返回
    /// </summary>
    public partial class GetPerformanceModeReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 当前性能模式
        /// </summary>
        [JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
        public PerformanceModeType Mode { get; set; }
    }

    /// <summary>
    /// 学习模式匹配与标记返回
    /// </summary>
    public partial class StudyModeMatchingReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 学习模式重标记帧数
        /// </summary>
        [JsonProperty("total", NullValueHandling = NullValueHandling.Ignore)]
        public long Total { get; set; }
    }

    /// <summary>
    /// 插件包的版本号
    /// </summary>
    public partial class GetVersionReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty("version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }
    }

}
