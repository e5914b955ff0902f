using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    /// <summary>绑定POS</summary>
    public class InitPOSDto
    {
        public string ShopId { get; set; }
        public string SnNo { get; set; }
    }

    /// <summary>解绑POS</summary>
    public class UnBindPosDto
    {
        public string SnNo { get; set; }
    }

    /// <summary>秤盘影像: Code "0" ok, "1" not connected, "2" engine error</summary>
    public class ScaleBitmapDto
    {
        /// <summary>
        /// Code is compared as a string, and "0" is the only success value.
        /// </summary>
        public string Code { get; set; }
        public string Message { get; set; }
        public string ImageBase64 { get; set; }
    }

    /// <summary>秤盘区域</summary>
    public class ScaleSettingDto
    {
        /// <summary>
        /// X and Y are the top-left corner, and Width and Height are measured from it. For example,
        /// X 100 with Width 300 puts the right edge at 400.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>识别结果: Code "0" ok, "-1" AI off, "2" error</summary>
    public class AutoDetectDataDto
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public List<AutoDetectItem> Items { get; set; }
    }

    public class AutoDetectItem
    {
        public string Id { get; set; }
        /// <summary>
        /// An engine that gives no confidence reports a fixed 1. A confidence that cannot be parsed
        /// becomes 0.
        /// </summary>
        public double Score { get; set; }
    }

    /// <summary>学习反馈: AICode is "code_name"; Code and ProductName are split from it</summary>
    public class SetFeedBackDto
    {
        /// <summary>
        /// Only the part before the first underscore becomes the code, e.g. "123_Apple" gives 123.
        /// </summary>
        public string AICode { get; set; }
        public string AICodeNew { get; set; }
        public string Code { get; set; }
        public string ProductName { get; set; }
    }

    /// <summary>设备信息</summary>
    public class DeviceInfoDto
    {
        public string BranchNo { get; set; }
        public string BranchName { get; set; }
        public string EngineVersion { get; set; }
        public string FirmwareVersion { get; set; }
        public string SdkVersion { get; set; }
        public string SnCode { get; set; }
        public string SyncVersion { get; set; }
        public string DeviceType { get; set; }
        public string PosCode { get; set; }
        public string Tenant { get; set; }
        public List<AiShowInfo> ShowInfos { get; set; }
    }

    public class AiShowInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>学习数据操作结果</summary>
    public class LearningOperateDto
    {
        public bool Status { get; set; }
        /// <summary>
        /// Only export fills FilePath; delete, clear and import leave it null.
        /// </summary>
        public string FilePath { get; set; }
    }

    /// <summary>删除(两个编码都有)或清除(编码为空)学习数据</summary>
    public class DeleteDto
    {
        /// <summary>
        /// An empty AICode clears all learning data instead of deleting one product.
        /// </summary>
        public string AICode { get; set; }
        public string AICodeNew { get; set; }
    }
}
