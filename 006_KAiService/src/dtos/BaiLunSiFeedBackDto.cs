/*
 * Internal shape that pairs a product code, written under the key id, with its name.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    class BaiLunSiFeedBackDto
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
