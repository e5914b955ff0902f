/*
 * TakeExchangeGoodsEntyty is the shared goods record; TakeExchangeGoods and TakeSearchGoods
 * inherit its fields and each add a list of further entities, while TakeExchangeAmtScope holds a
 * min/max total price pair.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class TakeExchangeGoodsDataModel
    {
        public List<TakeExchangeGoods> item_list { get; set; }
    }
    public class TakeExchangeGoods : TakeExchangeGoodsEntyty
    {
        /// <summary>
        /// Nested entries are base entities, so they cannot hold change lists of their own.
        /// </summary>
        public List<TakeExchangeGoodsEntyty> change_item_list { get; set; }
    }
    /// <summary>
    /// 联网查询商品模型
    /// </summary>
    public class TakeSearchGoods : TakeExchangeGoodsEntyty
    {
        public List<TakeExchangeGoodsEntyty> item_list { get; set; }
    }
    public class TakeExchangeGoodsEntyty
    {
        public string line_id { get; set; }
        public string item_name { get; set; }
        public string item_id { get; set; }
        public string order_item_id { get; set; }
        public string sku_id { get; set; }
        public string upc_code { get; set; }
        public string sku_Name { get; set; }
        public string price { get; set; }
        /// <summary>
        /// qty is an int, unlike the string fields, and is 0 when unset.
        /// </summary>
        public int qty { get; set; }
    }
    public class TakeExchangeAmtScope
    {
        public string max_total_price { get; set; }
        public string min_total_price { get; set; }
    }
}
