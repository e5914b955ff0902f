/*
 * JSON reply to a recognition request: a status, the request it answers, the matched product
 * index, the recognition ID and the recognized products. Null reference fields are left out, while
 * MatchIndex and IdentifyID, being longs, are always written.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// AI识别请求应答
    /// </summary>
    public class AiMatchingReply
    { 
        /// <summary>
        /// 响应状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 匹配成功的原因
        /// </summary>
        [JsonProperty("aiMatchingRequest", NullValueHandling = NullValueHandling.Ignore)]
        public AiMatchingRequest AiMatchingRequest { get; set; }

        /// <summary>
        /// 匹配到的商品索引，取值范围[0,AiMatchingRequest.maxNum)
        /// </summary>
        [JsonProperty("matchIndex", NullValueHandling = NullValueHandling.Ignore)]
        public long MatchIndex { get; set; }

        /// <summary>
        /// 识别ID，-1为未识别反馈
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 识别到的商品列表
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Nested objects such as Status and each PluInfo use the same settings, since one
        /// serializer handles the whole object graph.
        /// </summary>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static AiMatchingReply FromJson(string jsonStr)
        {
            // A reply without pluList leaves PluList null, so check it before iterating.
            return JsonConvert.DeserializeObject<AiMatchingReply>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
