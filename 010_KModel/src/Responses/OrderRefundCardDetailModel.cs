/*
 * Holds the detail of a card refund order. It covers order, branch, cashier and terminal identity;
 * member and card data; several kinds of balance; integral; and the payment lines.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 退卡订单详情数据模型
    /// </summary>
    public class OrderRefundCardDetailModel
    {
        public string order_id { set; get; }
        public string brh_no { set; get; }
        public string sale_time { set; get; }
        public string cashier_no { set; get; }
        public string cashier_name { set; get; }
        public string pos_no { set; get; }
        /// <summary>
        /// 承兑余额
        /// </summary>
        public string balance { set; get; }
        
        public string e_change { set; get; }
        public string vip_no { set; get; }
        /// <summary>
        /// 会员卡卡号
        /// </summary>
        public string card_number { set; get; }
        /// <summary>
        /// Flags such as is_refund_vip are strings, so callers compare text. vip_type below is the
        /// only int field.
        /// </summary>
        public string is_refund_vip { set; get; }
        public string is_show_vip_refund_amount { set; get; }
        public string refund_type_name { set; get; }
        public string vip_name { set; get; }
        public string vip_telephone { set; get; }
        /// <summary>
        /// 会员卡类型：0 未知，1;预付卡 2:储值卡 3: 积分卡 4: 折扣卡 5: 优惠折扣卡 6:次卡 7:优惠券 8：其它 9：消费卡
        /// </summary>
        public int vip_type { set; get; }
        
        /// <summary>
        /// Each balance kind has its own string field. None is summed or derived in this class.
        /// </summary>
        public string recharge_balance { set; get; }
        public string gift_balance { set; get; }
        public string e_change_balance { set; get; }
        public string account_balance { set; get; }
        public string integral { set; get; }
        public string pay_order { set; get; }
        /// <summary>
        /// Reuses PaysModel from the recharge detail file, so a change there affects this model
        /// too.
        /// </summary>
        public List<PaysModel> pays { set; get; }
    }
}
