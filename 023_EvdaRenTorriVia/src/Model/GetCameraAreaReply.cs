/*
 * JSON reply with the recognition crop region: a status, the four-corner area, the full frame
 * width and height, and a camera description under the key cameradescription.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 摄像头训区域信息应答
    /// </summary>
    public class GetCameraAreaReply
    { 
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// AI识别剪切的区域信息
        /// </summary>
        [JsonProperty("cameraAreaInfo", NullValueHandling = NullValueHandling.Ignore)]
        public CameraAreaInfo CameraAreaInfo { get; set; }

        /// <summary>
        /// 完整画面的宽度
        /// </summary>
        [JsonProperty("totalWidth", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalWidth { get; set; }

        /// <summary>
        /// 完整画面的高度
        /// </summary>
        [JsonProperty("totalHeight", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalHeight { get; set; }

        /// <summary>
        /// 摄像头描述
        /// </summary>
        [JsonProperty("cameradescription", NullValueHandling = NullValueHandling.Ignore)]
        public string Cameradescription { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            // TotalWidth and TotalHeight are ints and always written, 0 when unset; Status and
            // CameraAreaInfo are dropped when null.
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static GetCameraAreaReply FromJson(string jsonStr)
        {
            // Output uses the key cameradescription. On input, Json.NET also falls back to a
            // case-insensitive name match.
            return JsonConvert.DeserializeObject<GetCameraAreaReply>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
