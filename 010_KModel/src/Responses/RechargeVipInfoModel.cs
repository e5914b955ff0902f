namespace K.Model.Responses
{
    /// <summary>
    /// Member balances after a top-up. Each *_add field is the change paired with the balance field
    /// of the same stem, and all values stay strings as received.
    /// </summary>
    public class RechargeVipInfoModel
    {
        /// <summary>
        /// 余额
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public string balance_add { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string card_number { get; set; }

        /// <summary>
        /// 会员类型名称
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// 会员类型编号
        /// </summary>
        public string category_no { get; set; }

        /// <summary>
        /// 兑换余额(即将过期余额)
        /// </summary>
        public string e_change_balance { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public string integral { get; set; }

        /// <summary>
        /// 积分变化
        /// </summary>
        public string integral_add { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 充值余额
        /// </summary>
        public string recharge_balance { get; set; }

        /// <summary>
        /// 充值余额变化
        /// </summary>
        public string recharge_balance_add { get; set; }

        /// <summary>
        /// 赠送余额
        /// </summary>
        public string gift_balance { get; set; }

        /// <summary>
        /// 赠送余额变化
        /// </summary>
        public string gift_balance_add { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string telephone { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 优惠信息
        /// </summary>
        public string preferential { get; set; }

        /// <summary>
        /// 优惠券张数
        /// </summary>
        public string coupon_num { get; set; }

        /// <summary>
        /// 优惠券张数变化
        /// </summary>
        public string coupon_num_add { get; set; }


        /// <summary>
        /// Carries no doc comment; holds the summed amount as a string, as the other sum_amt fields
        /// do.
        /// </summary>
        public string sum_amt { get; set; }
    }
}
