/*
 * JSON model for the four corners of the camera region used for recognition, each corner given as
 * an X and a Y int. All eight values are value types, so each is always written, with 0 for an
 * unset corner.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    public class CameraAreaInfo
    { 
        /// <summary>
        /// ai识别左下角区域
        /// </summary>
        [JsonProperty("leftBottomX", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftBottomX { get; set; }

        /// <summary>
        /// Y of the left-bottom corner, paired with LeftBottomX.
        /// </summary>
        [JsonProperty("leftBottomY", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftBottomY { get; set; }

        /// <summary>
        /// ai识别左上角区域
        /// </summary>
        [JsonProperty("leftTopX", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftTopX { get; set; }

        /// <summary>
        /// Y of the left-top corner, paired with LeftTopX.
        /// </summary>
        [JsonProperty("leftTopY", NullValueHandling = NullValueHandling.Ignore)]
        public int LeftTopY { get; set; }

        /// <summary>
        /// ai识别右上角区域
        /// </summary>
        [JsonProperty("rightTopX", NullValueHandling = NullValueHandling.Ignore)]
        public int RightTopX { get; set; }

        /// <summary>
        /// Y of the right-top corner, paired with RightTopX.
        /// </summary>
        [JsonProperty("rightTopY", NullValueHandling = NullValueHandling.Ignore)]
        public int RightTopY { get; set; }

        /// <summary>
        /// ai识别右下角区域
        /// </summary>
        [JsonProperty("rightBottomX", NullValueHandling = NullValueHandling.Ignore)]
        public int RightBottomX { get; set; }

        /// <summary>
        /// Y of the right-bottom corner, paired with RightBottomX.
        /// </summary>
        [JsonProperty("rightBottomY", NullValueHandling = NullValueHandling.Ignore)]
        public int RightBottomY { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static CameraAreaInfo FromJson(string jsonStr)
        {
            // Corners absent from the input stay 0.
            return JsonConvert.DeserializeObject<CameraAreaInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
