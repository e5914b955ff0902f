/*
 * JSON request describing a mark on a sale: the product, its sale details, the recognition ID it
 * refers to and the kind of mark. All are written with the shared ConverterJSON settings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 今日销售标注信息
    /// </summary>
    public class AiMarkRequest
    { 
        /// <summary>
        /// 言而有信 - 标注弹框、取消弹框 才需要
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public PluInfo Plu { get; set; }

        /// <summary>
        /// 今日销售信息
        /// </summary>
        [JsonProperty("pluSaleInfo", NullValueHandling = NullValueHandling.Ignore)]
        public PluSaleInfo PluSaleInfo { get; set; }

        /// <summary>
        /// 识别ID
        /// </summary>
        [JsonProperty("identifyID", NullValueHandling = NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// 标注类型
        /// </summary>
        [JsonProperty("markType", NullValueHandling = NullValueHandling.Ignore)]
        public MarkType MarkType { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// IdentifyID is a long, so NullValueHandling.Ignore never drops it; an unset ID is written
        /// as 0.
        /// </summary>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static AiMarkRequest FromJson(string jsonStr)
        {
            // A JSON null yields a null object rather than an empty request.
            return JsonConvert.DeserializeObject<AiMarkRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
