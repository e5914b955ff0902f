/*
 * Holds the result of a paid membership query. It has a count, the selectable plans as PlusInfo
 * items, the member as PaidVipInfoModel, and the summed amount with its display text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class PaidQueryResultModel
    {
        public string total_count { set; get; }
        public List<PlusInfo> plus_items { set; get; }
        public PaidVipInfoModel vip { set; get; }
        /// <summary>
        /// sum_amt = price + 线上年卡的pos_card_price
        /// </summary>
        public string sum_amt { set; get; }
        /// <summary>
        /// sum_amt_desc可能是 n元  或  m元/天，有此时要用此字段显示，（price_per_day/100 + price/100) + “元”
        /// </summary>
        public string sum_amt_desc { set; get; }
    }

    /// <summary>
    /// Extends RechargeVipInfoModel with a paid membership preference, expiry time and its text,
    /// and an is_plus flag, all as strings.
    /// </summary>
    public class PaidVipInfoModel : RechargeVipInfoModel
    {
        public string plus_preferential { set; get; }
        public string plus_expired_time { set; get; }
        public string plus_expired_time_desc { set; get; }
        public string is_plus { get; set; }
    }
}
