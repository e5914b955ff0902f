using Newtonsoft.Json;
namespace K.Model.Responses
{
    /// <summary>
    /// 卡内会员信息
    /// </summary>
    public class CardVipModel
    {

        /// <summary>
        /// 卡会员号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// Balance stays a string, like every amount here. Parse it with care before any
        /// arithmetic.
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// 卡会员分类code
        /// </summary>
        public string category_no { get; set; }

        /// <summary>
        /// 会员分类名称
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string telephone { get; set; }

        /// <summary>
        /// Member's display name.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 卡芯片号
        /// </summary>
        public string card_number { get; set; }

        /// <summary>
        /// 会员积分
        /// </summary>
        public string integral { get; set; }

        /// <summary>
        /// 会员获得积分
        /// </summary>
        public string integral_add { get; set; }

        /// <summary>
        /// 会员充值卡余额
        /// </summary>
        public string recharge_balance { get; set; }

        /// <summary>
        /// 会员礼品卡余额
        /// </summary>
        public string gift_balance { get; set; }

        /// <summary>
        /// 积分兑换金额
        /// </summary>
        public string e_change { get; set; }

        /// <summary>
        /// 会员可用线上优惠券数量
        /// </summary>
        public string coupon_num { get; set; }

        /// <summary>
        /// 会员等级优惠说明
        /// </summary>
        public string preferential { get; set; }

        /// <summary>
        /// 每张卡含有银行代扣服务
        /// </summary>
        public string preferential_ext { get; set; }

        /// <summary>
        /// 是否是新格式的卡，主要是解决第三方没有修改IC读卡程序，没办法使用UID功能的问题。
        /// </summary>
        public string is_iccard { get; set; }

        /// <summary>
        /// 会员id
        /// </summary>
        public string user_id { get; set; }
    }

    /// <summary>
    /// Carries no members, so nothing survives deserialization into it.
    /// </summary>
    public class CardVipInfo
    {

    }
    /// <summary>
    /// Balances on the original card, kept for a refund.
    /// </summary>
    public class RefundCardVipInfo
    {
        /// <summary>
        /// 原消费卡充值余额
        /// </summary>
        public string org_recharge_balance { get; set; }


        /// <summary>
        /// 原消费卡积分兑换余额
        /// </summary>
        public string org_e_change_balance { get; set; }


        /// <summary>
        /// 原消费卡赠送余额
        /// </summary>
        public string org_gift_balance { get; set; }


        /// <summary>
        /// 原消费卡储值卡余额
        /// </summary>
        public string org_account_balance { get; set; }


        /// <summary>
        /// 原消费卡积分
        /// </summary>
        public string org_integral { get; set; }

        /// <summary>
        /// 打印单
        /// </summary>
        public object prints { get; set; }

    }
}
