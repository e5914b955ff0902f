/*
 * StoreItemModel wraps a list of code/name pairs that starts null; PayStoreItemModel is a separate
 * flat record of type, name, price, quantity, amount and flags, all strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 自定义商品返回数据类
    /// </summary>
    public class StoreItemModel
    {
        public List<StoreItemChilders> list { get; set; }
    }
    public class PayStoreItemModel
    {
        public string type { get; set; }
        public string name { get; set; }
        public string is_refund { get; set; }
        public string select_mode { get; set; }
        public string price { get; set; }
        public string qty { get; set; }
        /// <summary>
        /// amt is stored on its own and never derived from price and qty here.
        /// </summary>
        public string amt { get; set; }
        public string mark { get; set; }
    }
    public class StoreItemChilders
    {
        public string code { get; set; }
        public string name { get; set; }
    }
}
