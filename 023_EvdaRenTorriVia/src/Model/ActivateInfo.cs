/*
 * JSON model for activation data: an activation code plus shop details, serialized with the shared
 * ConverterJSON settings. Null properties are left out of the output, and ToString returns the
 * same JSON as ToJson.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 激活信息
    /// </summary>
    public class ActivateInfo
    { 
        /// <summary>
        /// 激活码
        /// </summary>
        [JsonProperty("cdKey", NullValueHandling = NullValueHandling.Ignore)]
        public string CdKey { get; set; }

        /// <summary>
        /// 连锁店信息[不上传]
        /// </summary>
        [JsonProperty("shopInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ShopBaseInfo ShopInfo { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static ActivateInfo FromJson(string jsonStr)
        {
            // Properties missing from the input keep their defaults.
            return JsonConvert.DeserializeObject<ActivateInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
