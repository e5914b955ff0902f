/*
 * JSON request carrying the collected product entries to delete as one pluList array.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 删除采集的PLU数据
    /// </summary>
    public class DeletePluDataRequest
    { 
        /// <summary>
        /// 带删除的PLU数据
        /// </summary>
        [JsonProperty("pluList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            // When PluList is null the output is just {}, because the null property is left out.
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static DeletePluDataRequest FromJson(string jsonStr)
        {
            return JsonConvert.DeserializeObject<DeletePluDataRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
