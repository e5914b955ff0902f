namespace K.Model.Responses
{
    /// <summary>
    /// One top-up plan offered to a member. Amounts arrive as strings exactly as the service sent
    /// them, so any arithmetic must parse them first and cope with empty or malformed text.
    /// </summary>
    public class RechargeSchemeModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 方案ID
        /// </summary>
        public string plan_id { get; set; }

        /// <summary>
        /// 方案描述
        /// </summary>
        public string plan_name { get; set; }

        /// <summary>
        /// 本金金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public string give_amount { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public string give_integral { get; set; }

        /// <summary>
        /// 是否首充
        /// </summary>
        public bool is_first { get; set; }

        /// <summary>
        /// 是否为充值优惠日
        /// </summary>
        public bool is_date { get; set; }

        /// <summary>
        /// 是否有领取权益
        /// </summary>
        public bool has_reward { get; set; }

        /// <summary>
        /// 赠送优惠券
        /// </summary>
        public string coupons_count { get; set; }

        /// <summary>
        /// 实际支付优惠
        /// </summary>
        public string real_pay_discount { get; set; }
    }
}
