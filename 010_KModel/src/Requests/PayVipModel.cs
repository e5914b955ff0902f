using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 会员支付模型
    /// </summary>

    public class PayVipModel
    {
        /// <summary>
        /// Member payment request; which fields are read depends on operate and scene.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 会员编码
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 代收参数
        /// </summary>
        public string param { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 优惠券id
        /// </summary>
        public string coupon_id { get; set; }
        /// <summary>
        /// These flags are sent as strings.
        /// </summary>
        public string is_verified_password { get; set; }
        public string is_shopping_card { get; set; }

        /// <summary>
        /// 取消编辑
        /// </summary>
        public string is_cancel_edit { get; set; }
    }
}
