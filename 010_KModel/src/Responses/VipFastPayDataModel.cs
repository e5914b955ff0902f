namespace K.Model.Responses
{
    /// <summary>
    /// A fast member payment returns either pay_data or quick_pay_data, depending on operate.
    /// </summary>
    public class VipFastPayDataModel
    {
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 支付数据
        /// </summary>
        public PayDataModel pay_data { get; set; }
        /// <summary>
        /// 会员卡充值
        /// </summary>
        public FastPayVipResultModel quick_pay_data { get; set; }
    }
    /// <summary>
    /// Has the same shape as PayVipResultModel and is kept as its own type for this response.
    /// </summary>
    public class FastPayVipResultModel : PayVipResultModel
    {
    }
}
