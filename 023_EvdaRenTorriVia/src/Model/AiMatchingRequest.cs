/*
 * JSON request for a recognition: how many candidates to return, the live weight, its stability
 * state and the match mode. MaxNum and Weight are ints, so NullValueHandling.Ignore never applies
 * and unset values are written as 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// AI识别请求
    /// </summary>
    public class AiMatchingRequest
    { 
        /// <summary>
        /// 返回商品数量
        /// </summary>
        [JsonProperty("maxNum", NullValueHandling = NullValueHandling.Ignore)]
        public int MaxNum { get; set; }

        /// <summary>
        /// 商品实时重量
        /// </summary>
        [JsonProperty("weight", NullValueHandling = NullValueHandling.Ignore)]
        public int Weight { get; set; }

        /// <summary>
        /// 重量状态
        /// </summary>
        [JsonProperty("stable", NullValueHandling = NullValueHandling.Ignore)]
        public WeightStatusType Stable { get; set; }

        /// <summary>
        /// 匹配类型
        /// </summary>
        [JsonProperty("matchType", NullValueHandling = NullValueHandling.Ignore)]
        public MatchingType MatchType { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            // ToString gives the same JSON, so logging a request shows its serialized form.
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static AiMatchingRequest FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<AiMatchingRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
