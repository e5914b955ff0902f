/*
 * One order detail line with code, name, unit, price, quantity and amount. The numeric values stay
 * strings as sent in JSON.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单详情分拣明细列表数据
    /// </summary>
    public class OrderDetailListModel
    {
        public string code { set; get; }
        public string name { set; get; }
        public string unit { set; get; }
        public string price { set; get; }
        public string qty { set; get; }
        public string amt { set; get; }




    }
}
