/*
 * Internal recognition result that pairs a product code under id with a double score.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    class BaiLunSiGetResultDataDto
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 置信度
        /// </summary>
        [JsonProperty(PropertyName = "score")]
        public double Score { get; set; }
    }
}
