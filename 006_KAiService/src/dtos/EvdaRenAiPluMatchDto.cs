/*
 * Request that lists products by code and name for an EvdaRen lookup. Each AiPlu carries the two
 * string keys code and name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.AiService.dtos
{
    public class EvdaRenAiPluMatchDto
    {
        /// <summary>
        /// 商品
        /// </summary>
        [JsonProperty(PropertyName = "pluList")]
        public List<AiPlu> PluList { get; set; }

        public EvdaRenAiPluMatchDto()
        {
            // Starting with an empty list lets callers Add at once, and it serializes as an empty
            // pluList array rather than null.
            this.PluList = new List<AiPlu>();
        }
    }

    /// <summary>
    /// 商品
    /// </summary>
    public class AiPlu
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
