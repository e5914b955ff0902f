/*
 * JSON shapes for YuanMang: a detect reply that pairs a product code with a session id, a match
 * request holding an image path, POS identity, scale image paths with base64 data, a reply
 * envelope with an integer code, and a scale rectangle.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// The product code is read from the all-lower-case key productcode, while the session id uses
    /// sessionId.
    /// </summary>
    class YuanMangDetectDto
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "productcode")]
        public string ProductCode { get; set; }

        /// <summary>
        /// 会话Id
        /// </summary>
        [JsonProperty(PropertyName = "sessionId")]
        public string SessionId { get; set; }
    }

    /// <summary>
    /// Sends only an image path for matching; the image data itself is not included.
    /// </summary>
    class YuanMangMatchDto
    {
        /// <summary>
        /// 图片地址
        /// </summary>
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }
    }

    /// <summary>
    /// Like ShiFangParam, it has no JSON attributes; it carries a device id and the data service.
    /// </summary>
    class YuanMangParam
    {
        /// <summary>
        /// 设备编码
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// 数据服务接口
        /// </summary>
        public Service.IDataService DataService { get; set; }
    }

    /// <summary>
    /// Identifies the POS to YuanMang through the tenant, posCode and snNo keys.
    /// </summary>
    public class YuanMangPosInfo
    {
        /// <summary>
        /// 公司编码
        /// </summary>
        [JsonProperty(PropertyName = "tenant")]
        public string Tenant { get; set; }

        /// <summary>
        /// Pos机编码
        /// </summary>
        [JsonProperty(PropertyName = "posCode")]
        public string PosCode { get; set; }

        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty(PropertyName = "snNo")]
        public string SnNo { get; set; }
    }

    /// <summary>
    /// Carries both file paths and the base64 image data, so a caller can use whichever the reply
    /// fills in.
    /// </summary>
    class YuanMangScaleBitMapDto
    {
        /// <summary>
        /// 图片路径
        /// </summary>
        [JsonProperty(PropertyName = "rawPath")]
        public string RawPath { get; set; }

        /// <summary>
        /// 裁剪出来的地址
        /// </summary>
        [JsonProperty(PropertyName = "cropPath")]
        public string CropPath { get; set; }

        /// <summary>
        /// 图片base64
        /// </summary>
        [JsonProperty(PropertyName = "imgData")]
        public string ImgData { get; set; }
    }

    /// <summary>
    /// Unlike the EvdaRen envelope, Code is an integer, Msg is read from message, and there is no
    /// Valid method, so callers check Code themselves.
    /// </summary>
    public class YuanMangRequestDto<T>
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty(PropertyName = "message")]
        public string Msg { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// The rectangle is given as x, y, width and height, unlike BaiLunSiGetCalibDataDto, which uses
    /// left and top.
    /// </summary>
    class YuanMangScaleSetting
    {
        /// <summary>
        /// X坐标
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }
    }
}
