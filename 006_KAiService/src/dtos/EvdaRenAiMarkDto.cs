/*
 * JSON shapes for the EvdaRen activation, marking and matching messages. Activation nests
 * activateInfo, which holds a cdKey and shop details. A mark names one product through plu and its
 * sale data through pluSaleInfo. A matching result echoes the request it answers in
 * aiMatchingRequest, together with the matched image index and the candidate products. The code of
 * each product travels as a string, while weights, prices and type selectors are integers.
 */
using K.Service.Exceptions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.AiService.dtos
{
    /// <summary>
    /// The request body holds a single activateInfo object; the key and the shop details sit one
    /// level deeper, not at the top.
    /// </summary>
    public class EvdaRenActiveDto
    {
        [JsonProperty(PropertyName = "activateInfo")]
        public EvdaRenActiveInfo ActivateInfo { get; set; }
    }

    public class EvdaRenActiveInfo
    {
        [JsonProperty(PropertyName = "cdKey")]
        public string CdKey { get; set; }

        [JsonProperty(PropertyName = "shopInfo")]
        public EvdaRenActiveShopInfo ShopInfo { get; set; }
    }

    /// <summary>
    /// Contact details are all plain strings, and no format is checked here.
    /// </summary>
    public class EvdaRenActiveShopInfo
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "contact")]
        public string Contact { get; set; }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
    }

    /// <summary>
    /// Uses the same identifyID key as EvdaRenAiMatchingResultDto. MarkType is a bare integer, and
    /// its allowed values are not defined in this class.
    /// </summary>
    public class EvdaRenAiMarkDto
    {
        /// <summary>
        /// 唯一标识符
        /// </summary>
        [JsonProperty(PropertyName = "identifyID")]
        public string IdentifyId { get; set; }

        /// <summary>
        /// 标注类型
        /// </summary>
        [JsonProperty(PropertyName = "markType")]
        public int MarkType { get; set; }

        /// <summary>
        /// 标注商品
        /// </summary>
        [JsonProperty(PropertyName = "plu")]
        public EvdaRenAiMatchingPlu Plu { get; set; }

        /// <summary>
        /// 标注的商品基础价格信息
        /// </summary>
        [JsonProperty(PropertyName = "pluSaleInfo")]
        public EvdaRenAiMarkPluSaleInfo PluSaleInfo { get; set; }
    }

    /// <summary>
    /// Sales and PriceUnit are integer selectors with no values defined here. Price is an integer
    /// count of the smallest currency unit, so 12.50 is sent as 1250. SalePrice and Amount are also
    /// integers, and Barcode is the only string.
    /// </summary>
    public class EvdaRenAiMarkPluSaleInfo
    {
        /// <summary>
        /// 销售属性
        /// </summary>
        [JsonProperty(PropertyName = "sales")]
        public int Sales { get; set; }

        /// <summary>
        /// 计价单位
        /// </summary>
        [JsonProperty(PropertyName = "priceUnit")]
        public int PriceUnit { get; set; }

        /// <summary>
        /// 单位零售价，以分为单位
        /// </summary>
        [JsonProperty(PropertyName = "price")]
        public int Price { get; set; }

        /// <summary>
        /// 促销价(特价）
        /// </summary>
        [JsonProperty(PropertyName = "salePrice")]
        public int SalePrice { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public int Amount { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        [JsonProperty(PropertyName = "barcode")]
        public string Barcode { get; set; }
    }

    /// <summary>
    /// Stable is sent as an integer flag rather than a bool. MatchType and Mode are integer
    /// selectors whose values are not defined in this class, and BatchId is a string.
    /// </summary>
    public class EvdaRenAiMatchingDto
    {
        [JsonProperty(PropertyName = "maxNum")]
        public int MaxNum { get; set; }
        /// <summary>
        /// 称重重量
        /// </summary>
        [JsonProperty(PropertyName = "weight")]
        public int Weight { get; set; }

        /// <summary>
        /// 称重称台是否稳定
        /// </summary>
        [JsonProperty(PropertyName = "stable")]
        public int Stable { get; set; }

        /// <summary>
        /// 匹配方式
        /// </summary>
        [JsonProperty(PropertyName = "matchType")]
        public int MatchType { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        [JsonProperty(PropertyName = "mode")]
        public int Mode { get; set; }

        /// <summary>
        /// AI批次
        /// </summary>
        [JsonProperty(PropertyName = "batchID")]
        public string BatchId { get; set; }
    }

    /// <summary>
    /// The aiMatchingRequest field nests the request fields inside the reply. PluList is not
    /// initialised, so it stays null when pluList is missing.
    /// </summary>
    public class EvdaRenAiMatchingResultDto
    {
        [JsonProperty(PropertyName = "aiMatchingRequest")]
        public EvdaRenAiMatchingRequestDto AiMatchingRequest { get; set; }
        /// <summary>
        /// 匹配到的图片在图片序列中的索引
        /// </summary>
        [JsonProperty(PropertyName = "matchIndex")]
        public int MatchIndex { get; set; }

        /// <summary>
        /// 唯一标识符
        /// </summary>
        [JsonProperty(PropertyName = "identifyID")]
        public string IdentifyId { get; set; }

        /// <summary>
        /// 匹配到的商品数组
        /// </summary>
        [JsonProperty(PropertyName = "pluList")]
        public List<EvdaRenAiMatchingPlu> PluList { get; set; }
    }

    /// <summary>
    /// Same fields as EvdaRenAiMatchingDto, used for the request echoed inside a result.
    /// </summary>
    public class EvdaRenAiMatchingRequestDto
    {
        /// <summary>
        /// The two classes are not related by inheritance, so a field added to EvdaRenAiMatchingDto
        /// must also be added here by hand before it appears in results.
        /// </summary>
        [JsonProperty(PropertyName = "maxNum")]
        public int MaxNum { get; set; }
        /// <summary>
        /// 称重重量
        /// </summary>
        [JsonProperty(PropertyName = "weight")]
        public int Weight { get; set; }

        /// <summary>
        /// 称重称台是否稳定
        /// </summary>
        [JsonProperty(PropertyName = "stable")]
        public int Stable { get; set; }

        /// <summary>
        /// 匹配方式
        /// </summary>
        [JsonProperty(PropertyName = "matchType")]
        public int MatchType { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        [JsonProperty(PropertyName = "mode")]
        public int Mode { get; set; }

        /// <summary>
        /// AI批次
        /// </summary>
        [JsonProperty(PropertyName = "batchID")]
        public string BatchId { get; set; }
    }

    /// <summary>
    /// The product reference used both by a mark's plu and by a matching result's pluList, with
    /// string code and name.
    /// </summary>
    public class EvdaRenAiMatchingPlu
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
