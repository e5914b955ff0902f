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
    /// An unset Mode serializes as BalancedMode, since NullValueHandling does not skip a
    /// non-nullable enum.
    /// </summary>
    public enum PerformanceModeType
    {
        BalancedMode = 0,
        EfficientMode = 1,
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

    /// <summary>
    /// Codes are grouped by thousands: 1xxx general, 2xxx device and activation, 3xxx AI, 4xxx
    /// camera, 5xxx PLU, 6xxx network.
    /// </summary>
    public enum ReplyCodeType
    {
        /// <summary>
        /// Also the value every client-side exception is mapped to, and the default when a reply
        /// carries no code.
        /// </summary>
        ErrUnknown = 0,

        /// <summary>
        /// 通用错误码
        /// </summary>
        Success = 1,

        ErrNotInit = 1001,

        ErrInit = 1002,

        ErrParams = 1003,

        ErrVersionInfo = 1004,

        ErrSetConfig = 1005,

        ErrNotSupport = 1006,

        /// <summary>
        /// 设备和激活参数错误
        /// </summary>
        ErrReplaceSn = 2001,

        ErrNotActivate = 2002,

        ErrActivate = 2003,

        ErrDeviceInfo = 2004,

        ErrActivateExpired = 2005,

        ErrSystemTime = 2006,

        /// <summary>
        /// AI错误
        /// </summary>
        ErrNotLoadSo = 3001,

        ErrLoadSo = 3002,

        ErrNotInitSo = 3003,

        ErrInitSo = 3004,

        ErrAi = 3005,

        ErrNotIdentify = 3006,

        /// <summary>
        /// 摄像头错误
        /// </summary>
        ErrCamera = 4001,

        ErrImage = 4002,

        /// <summary>
        /// PLU错误
        /// </summary>
        ErrInitPluData = 5001,

        ErrInitIconMatch = 5002,

        ErrIconMatch = 5003,

        ErrPluNotExist = 5004,

        ErrPluLock = 5005,

        ErrPluSetInfo = 5006,

        ErrNetwork = 6001,
    }
}
