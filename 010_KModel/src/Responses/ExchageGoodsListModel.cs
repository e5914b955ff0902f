/*
 * Nests exchange data: an order id holds item lines, and each line holds a change_item_list of
 * items with item, SKU, UPC and quantity fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class ExchageData
    {
        /// <summary>
        /// Starts item_list empty rather than null, so Add works on a new instance.
        /// </summary>
        public ExchageData()
        {
            item_list = new List<ExchageList>();
        }
        public string order_id { get; set; }
        public List<ExchageList> item_list { get; set; }
    }
    public class ExchageList
    {
        /// <summary>
        /// Likewise change_item_list, so each new line begins with zero change items.
        /// </summary>
        public ExchageList()
        {
            change_item_list = new List<ExchageItem>();
        }
        public List<ExchageItem> change_item_list { get; set; }
        public string item_id { get; set; }
        public string qty { get; set; }
    }
    public class ExchageItem
    {
        public string item_id { get; set; }
        public string qty { get; set; }
        public string sku_id { get; set; }
        public string upc_code { get; set; }
    }
}
