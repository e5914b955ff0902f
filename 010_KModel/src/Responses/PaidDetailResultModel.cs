/*
 * Holds one paid membership plan: ids and name, amount and give values, and a PaidRule. The rule
 * carries prices, benefit and gift lists, type, duration and a disable flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class PaidDetailResultModel
    {
        public string plan_id { set; get; }
        public string plan_name { set; get; }
        public string amount { set; get; }
        public string give_amount { set; get; }
        public string give_integral { set; get; }
        public string give_grow { set; get; }
        public string first_give { set; get; }
        public string date_give { set; get; }
        public string coupons_give { set; get; }
        public string plan { get; set; }
        public PaidRule rule { get; set; }
    }

    public class PaidRule
    {
        public string name { set; get; }
        public string org_price { set; get; }
        /// <summary>
        /// The note on price_per_day gives the shown total as (price_per_day/100 + price/100) yuan.
        /// For example, price 1000 and price_per_day 50 give 0.5 + 10 = 10.5.
        /// </summary>
        public string price { set; get; }
        public string memo { set; get; }
        /// <summary>
        /// The three string lists are null when their keys are absent, so callers must check before
        /// looping.
        /// </summary>
        public List<string> pay_benefits { set; get; }
        public List<string> gifts { set; get; }
        public List<string> other_benefits { set; get; }
        /// <summary>
        /// sum_amt = price + 线上年卡的pos_card_price
        /// </summary>
        public string sum_amt_desc { set; get; }
        /// <summary>
        /// 方案类型：SERVICE-普通， CARD-实体卡片
        /// </summary>
        public string type { set; get; }
        /// <summary>
        /// sum_amt_desc可能是 n元  或  m元/天，有此时要用此字段显示，（price_per_day/100 + price/100) + “元”
        /// </summary>
        public string price_per_day { set; get; }
        /// <summary>
        /// 方案有效天数（单位：天）
        /// </summary>
        public string duration { set; get; }
        /// <summary>
        /// 是否禁用此购买方案：1是0否
        /// </summary>
        public string is_disable { set; get; }
    }
}
