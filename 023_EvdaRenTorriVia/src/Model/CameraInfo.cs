/*
 * JSON model for one camera: a numeric ID, a display name, the device identifier kept as
 * SymbolicLink, and a location string. It appears both in camera lists and as the selected camera.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 摄像头信息
    /// </summary>
    public class CameraInfo
    { 
        /// <summary>
        /// 摄像头ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public long Id { get; set; }

        /// <summary>
        /// 摄像头名
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        [JsonProperty("symbolicLink", NullValueHandling = NullValueHandling.Ignore)]
        public string SymbolicLink { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        [JsonProperty("locationInfo", NullValueHandling = NullValueHandling.Ignore)]
        public string LocationInfo { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// The string fields are omitted when null, while Id is a long and always written, 0 when
        /// unset.
        /// </summary>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static CameraInfo FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<CameraInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
