/*
 * Holds a refund result: order id, amount, sold and refunded quantities, refund amount, unit and
 * goods name, all as strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单退货数据模型
    /// </summary>
    public class OrderRefundDataModel
    {
        public string orderId { set; get; }
        public string amount { set; get; }
        public string sale_num { get; set; }
        public string refund_num { get; set; }
        public string refund_amount { get; set; }
        public string unit { get; set; }
        public string goods_name { get; set; }


    }
}
