using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 支付列表数据模型
    /// </summary>
    public class PayListModel
    {
        /// <summary>
        /// 行
        /// </summary>
        public string Row { set; get; }

        /// <summary>
        /// 支付名
        /// </summary>
        public string Pay_name { set; get; }

        /// <summary>
        /// 支付额外名
        /// </summary>
        public string Pay_name_ext { set; get; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string Pay_amt { set; get; }

        /// <summary>
        /// 支付来源
        /// </summary>
        public string Pay_src { set; get; }

        /// <summary>
        /// Extra payment fields carried as raw strings.
        /// </summary>
        public string pay_order { set; get; }
        public string pay_balance { set; get; }
        public string pay_ext_info { set; get; }

        /// <summary>
        /// is_dibs is a string flag.
        /// </summary>
        public string is_dibs { set; get; }
        public string pay_group_coupon_info { set;get; }
    }
}
