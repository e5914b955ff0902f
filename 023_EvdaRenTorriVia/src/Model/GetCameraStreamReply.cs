/*
 * JSON reply carrying the status and the latest captured frame as raw bytes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 获取默认摄像头数据的回应
    /// </summary>
    public class GetCameraStreamReply
    { 
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 最近捕获的一帧图片数据
        /// </summary>
        [JsonProperty("imgData", NullValueHandling = NullValueHandling.Ignore)]
        public byte[] ImgData { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            // Json.NET writes the byte array as one base64 string and reads it back from base64,
            // so the JSON is about a third larger than the image.
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static GetCameraStreamReply FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<GetCameraStreamReply>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
