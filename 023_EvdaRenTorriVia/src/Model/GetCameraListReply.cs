/*
 * JSON reply listing the local cameras, together with the status and the currently selected
 * camera, each camera as a CameraInfo.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 获取摄像头列表回应
    /// </summary>
    public class GetCameraListReply
    { 
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 当前选中的摄像头; when getCameraList depict selectedCamera.id = 0
        /// </summary>
        [JsonProperty("selectedCamera", NullValueHandling = NullValueHandling.Ignore)]
        public CameraInfo SelectedCamera { get; set; }

        /// <summary>
        /// 本机摄像头列表
        /// </summary>
        [JsonProperty("cameraList", NullValueHandling = NullValueHandling.Ignore)]
        public List<CameraInfo> CameraList { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static GetCameraListReply FromJson(string jsonStr)
        {
            // A reply without cameraList leaves CameraList null rather than empty, and a missing
            // selectedCamera leaves SelectedCamera null.
            return JsonConvert.DeserializeObject<GetCameraListReply>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
