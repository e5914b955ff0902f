using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace K.Model.Requests
{
    /// <summary>
    /// 积分余额兑换请求
    /// </summary>

    public class ChangeICCardModel
    {
        /// <summary>
        /// Turns points into balance; amount_type picks which balance is credited.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 会员编码
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 兑换余额
        /// </summary>
        public string ic_amount { get; set; }
        /// <summary>
        /// 兑换的金额类型
        /// </summary>
        public string amount_type { get; set; }
    }
}
