/*
 * One row of the order query list. It has order type and name, recharge type, transfer flag,
 * amount, date, member fields, refund and deduct flags, line and order ids, a highlight flag and
 * an invoice print message.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单查询列表数据模型
    /// </summary>
    public class QueryListModel
    {
        public string order_type { get; set; }
        public string recharge_type { get; set; }
        public string order_type_name { get; set; }
        public string trans_flag { get; set; }
        public string order_amt { get; set; }
        public string oper_date { get; set; }
        public string vip_no { get; set; }
        public string vip_show_info { get; set; }
        /// <summary>
        /// These flags are strings, so callers compare text rather than bools.
        /// </summary>
        public string can_refund { get; set; }
        public string can_vip_deduct { get; set; }

        public string line_id { get; set; }

        public string order_id { get; set; }
        public string is_light { get; set; }

        public string print_invoice_msg { get; set; }//打印订单按钮的tips要区分是否京东支付或者支付宝支付
    }
}
