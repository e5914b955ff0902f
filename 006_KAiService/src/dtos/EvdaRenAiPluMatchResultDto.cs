/*
 * Reply to a product lookup: for each found product, a status record and a list of icon strings.
 * Products that could not be looked up have no entry, so the list can be shorter than the request.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.AiService.dtos
{
    /// <summary>
    /// ResultList is not initialised, so it is null when the resultList key is missing, and callers
    /// must check before iterating.
    /// </summary>
    public class EvdaRenAiPluMatchResultDto
    {
        /// <summary>
        /// 对应输入的商品编码的查询结果信息，查询失败的商品则没有对应的查询结果
        /// </summary>
        [JsonProperty(PropertyName = "resultList")]
        public List<AiResult> ResultList { get; set; }
    }

    /// <summary>
    /// 相应的查询结果信息
    /// </summary>
    public class AiResult
    {
        /// <summary>
        /// 详细信息
        /// </summary>
        [JsonProperty(PropertyName = "pluStatusInfo")]
        public PluStatusInfo PluStatusInfo { get; set; }

        /// <summary>
        /// 网址
        /// </summary>
        [JsonProperty(PropertyName = "iconList")]
        public List<string> IconList { get; set; }
    }

    /// <summary>
    /// IsSale and IsLock are real bools, but Price and TareWeight arrive as strings, so any numeric
    /// use needs parsing by the caller. ImageUrl and Expand are also left as strings.
    /// </summary>
    public class PluStatusInfo
    {
        /// <summary>
        /// 商品
        /// </summary>
        [JsonProperty(PropertyName = "plu")]
        public AiPlu Plu { get; set; }

        /// <summary>
        /// 是否允许销售
        /// </summary>
        [JsonProperty(PropertyName = "isSale")]
        public bool IsSale { get; set; }

        /// <summary>
        /// 是否锁定该商品
        /// </summary>
        [JsonProperty(PropertyName = "isLock")]
        public bool IsLock { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        [JsonProperty(PropertyName = "price")]
        public string Price { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        [JsonProperty(PropertyName = "imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        [JsonProperty(PropertyName = "tareWeight")]
        public string TareWeight { get; set; }

        /// <summary>
        /// 扩展字段
        /// </summary>
        [JsonProperty(PropertyName = "expand")]
        public string Expand { get; set; }
    }
}
