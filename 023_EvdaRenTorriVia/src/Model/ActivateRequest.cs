/*
 * JSON request that wraps one ActivateInfo under the activateInfo key, so the code and shop
 * details are nested one level down. A null ActivateInfo is omitted entirely.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 激活码
    /// </summary>
    public class ActivateRequest
    { 
        /// <summary>
        /// 激活码信息
        /// </summary>
        [JsonProperty("activateInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ActivateInfo ActivateInfo { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Virtual, so a subclass can change the JSON it produces.
        /// </summary>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static ActivateRequest FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<ActivateRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
