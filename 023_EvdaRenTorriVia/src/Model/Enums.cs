using Newtonsoft.Json;

namespace EvdaRen.TorriVia.Model
{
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

    /// <summary>
    /// Each enum is sent as its number, since the serializer settings register no string enum
    /// converter, so the explicit values must match the service.
    /// </summary>
    public enum PriceUnitType
    {
        Weight = 0,
        Number
    }

    public enum WeightStatusType
    {
        Unstable = 0,
        Stable,
        Error,
        Overload,
        Underload,
    }

    public enum MatchingType
    {
        Auto = 0,
        Forcibly
    }

    /// <summary>
    /// Values are not consecutive (0, 2, 4, 9); new members need explicit numbers to keep the wire
    /// values.
    /// </summary>
    public enum MarkType
    {
        NoAction = 0,
        MatchOut = 2,
        Search = 4,
        StudyMode = 9,
    }

    /// <summary>
    /// Members without explicit values follow on: Replace is 1 and MergerUnknow is 2.
    /// </summary>
    public enum SetStudyModeType
    {
        Merger = 0,
        Replace,
        MergerUnknow,
    }
}
