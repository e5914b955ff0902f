using System.Collections.Generic;
using System.Drawing;

namespace Km_CalculateWeightScale.Entity
{
    /// <summary>识别区域四个顶点</summary>
    public class CameraPointSetting
    {
        /// <summary>
        /// Camera pixels as FrmSetCameraext saves them, with the corners taken clockwise from
        /// LeftTop.
        /// </summary>
        public Point LeftTop { get; set; }
        public Point RightTop { get; set; }
        public Point LeftBottom { get; set; }
        public Point RightBottom { get; set; }
    }

    /// <summary>多图下载结果</summary>
    public class DownImageMultiResponse
    {
        public int RetCode { get; set; }
        public string RetMsg { get; set; }
        public string Path { get; set; }
        public List<string> OtherUrl { get; set; }
    }

    /// <summary>算法SDK下载参数</summary>
    public class SDKDownParm
    {
        /// <summary>
        /// DownSdk creates DownDir when it is missing and reports errors through its out parameter,
        /// not ErrMsg.
        /// </summary>
        public string DownUrl { get; set; }
        public string DownDir { get; set; }
        public string ErrMsg { get; set; }
    }

    /// <summary>授权与模型信息</summary>
    public class ModelInfo
    {
        public bool ModelSupport { get; set; }
        public bool DeviceInfoSupport { get; set; }
        public int RetCode { get; set; }
        public string RetMsg { get; set; }
        public string SnNo { get; set; }
        public string ExpireDate { get; set; }
        public SnNoType NoType { get; set; }
        public ModelType Type { get; set; }
    }
}
