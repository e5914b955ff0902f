/*
 * Builds the open-camera request, whose only content is the selected camera, and converts it to
 * and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
	using Newtonsoft.Json;

	/// <summary>
	/// 打开相机 请求参数;
	/// </summary>
	public class OpenCameraRequest
	{
		/// <summary>
		/// 前置 后置相机;
		/// </summary>
		[JsonProperty("selectedCamera", NullValueHandling = NullValueHandling.Ignore)]
		public CameraInfo SelectedCamera { get; set; }

		public override string ToString()
		{
			return ToJson();
		}

		/// <summary>
		/// With SelectedCamera left null, the Ignore option omits the key, so the result is an
		/// empty object {}.
		/// </summary>
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
		}

		public static OpenCameraRequest FromJson(string jsonStr)
		{
			return JsonConvert.DeserializeObject<OpenCameraRequest>(jsonStr, ConverterJSON.Settings);
		}
	}

}
