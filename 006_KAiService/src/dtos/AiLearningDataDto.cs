/*
 * JSON shapes for product lists. AiItemDto holds name and number pairs, and AiTaskDto holds the
 * same pairs plus a relative path, through the AiTaskItem subclass.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.AiService.dtos
{
    public class AiItemDto
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        [JsonProperty(PropertyName = "productList")]
        public List<AiItem> ProductList { get; set; }

        public AiItemDto()
        {
            // The list starts empty, so a fresh instance serializes productList as an empty array
            // rather than null.
            ProductList = new List<AiItem>();
        }
    }

    public class AiItem
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "productName")]
        public string ProductName { get; set; }

        /// <summary>
        /// 商品唯一标识
        /// </summary>
        [JsonProperty(PropertyName = "productNumber")]
        public string ProductNumber { get; set; }
    }

    public class AiTaskDto
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        [JsonProperty(PropertyName = "productList")]
        public List<AiTaskItem> ProductList { get; set; }

        public AiTaskDto()
        {
            ProductList = new List<AiTaskItem>();
        }
    }

    /// <summary>
    /// Inherits productName and productNumber, so each task item's JSON has three keys; the Url
    /// property is written under matchProductUrl.
    /// </summary>
    public class AiTaskItem : AiItem
    {
        /// <summary>
        /// 相对路径
        /// </summary>
        [JsonProperty(PropertyName = "matchProductUrl")]
        public string Url { get; set; }
    }
}
