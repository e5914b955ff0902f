/*
 * JSON request that wraps the shop details to change under the shopInfo key; a null ShopInfo
 * serializes to {}.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using EvdaRen.TorriVia.Util;


namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 修改连锁店信息
    /// </summary>
    public class EditShopInfoRequest
    { 
        /// <summary>
        /// 连锁店信息
        /// </summary>
        [JsonProperty("shopInfo", NullValueHandling = NullValueHandling.Ignore)]
        public ShopBaseInfo ShopInfo { get; set; }

        public override string ToString()
        {
            return ToJson();
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, ConverterJSON.Settings);
        }

        public static EditShopInfoRequest FromJson(string jsonStr)
        {
            // A missing shopInfo key leaves ShopInfo null.
            return JsonConvert.DeserializeObject<EditShopInfoRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
} // Namespace Ending
