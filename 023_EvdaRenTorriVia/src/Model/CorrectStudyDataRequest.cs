/*
 * JSON request that corrects the learning data of one recognition. It names the recognition by
 * IdentifyID and carries the corrected product list.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 纠正当次AI识别的学习数据
    /// </summary>
    public class CorrectStudyDataRequest
    { 
        /// <summary>
        /// 识别Id
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 纠正后的PLU列表
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            // A null PluList is left out of the JSON, while an empty list is written as [];
            // IdentifyID is always written.
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static CorrectStudyDataRequest FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<CorrectStudyDataRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
