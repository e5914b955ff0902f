/*
 * Wraps one camera-area description in the request for setting the camera area, with JSON
 * conversion in both directions.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	public class SetCameraAreaRequest
	{
		/// <summary>
		/// 相机区域;
		/// </summary>
		[JsonProperty("cameraAreaInfo", NullValueHandling = NullValueHandling.Ignore)]
		public CameraAreaInfo CameraAreaInfo { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static SetCameraAreaRequest FromJson(string jsonStr)
		{
			// When the input has no cameraAreaInfo key, CameraAreaInfo comes back null.
			return JsonConvert.DeserializeObject<SetCameraAreaRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
