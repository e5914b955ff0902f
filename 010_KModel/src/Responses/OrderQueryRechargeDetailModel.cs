/*
 * Holds the detail of one recharge order. It covers order, branch, operator and machine identity;
 * member and card data; the amounts and balances after the recharge; integral; the payment list;
 * and a memo.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单查询充值详情数据模型
    /// </summary>
    public class OrderQueryRechargeDetailModel
    {
        public string order_id { set; get; }
        public string brh_no { set; get; }
        public string sale_time { set; get; }
        public string oper_no { set; get; }
        public string oper_name { set; get; }
        public string mac_no { set; get; }
        public string vip_no { set; get; }
        public string card_number { set; get; }
        public string vip_name { set; get; }
        public string vip_phone { set; get; }       
        
        /// <summary>
        /// 会员卡类型：0 未知，1;预付卡 2:储值卡 3: 积分卡 4: 折扣卡 5: 优惠折扣卡 6:次卡 7:优惠券 8：其它 9：消费卡
        /// </summary>
        public int vip_type { set; get; }
        
        /// <summary>
        /// Amounts and balances are strings, unlike vip_type above. vip_type is an int, so it needs
        /// a numeric JSON value or deserialization throws.
        /// </summary>
        public string amount { set; get; }
        public string curr_recharge_balance { set; get; }
        public string gift_amount { set; get; }
        public string curr_gift_balance { set; get; }
        public string curr_balance { set; get; }
        public string integral { set; get; }
        public string curr_integral { set; get; }
        public string pay_order { set; get; }
        /// <summary>
        /// 是否承兑：1是0否
        /// </summary>
        public string can_vip_deduct { get; set; }
        /// <summary>
        /// 支付方式list
        /// </summary>
        public List<PaysModel> pays { get; set; }

        public string recharge_type { get; set; }

        public string memo { get; set; }

    }

    /// <summary>
    /// One payment line with method name and amount as strings. OrderRefundCardDetailModel also
    /// uses this class, so a change here affects both.
    /// </summary>
    public class PaysModel
    {
        public string pay_name { set; get; }
        public string pay_amt { set; get; }

    }
}
