using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 支付实体类
    /// </summary>

    public class PayModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public String token { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public String operate { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public String code { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public String amount { get; set; }


        /// <summary>
        /// 密码
        /// </summary>
        public String password { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public String scene { get; set; }
        /// <summary>
        /// 是否发券
        /// </summary>
        public String is_batch_coupon_pay { get; set; }
        /// <summary>
        /// 方式
        /// </summary>
        public String way { get; set; }
        /// <summary>
        /// 是否确定
        /// </summary>
        public String is_confirm { get; set; }
        /// <summary>
        /// 是否在线银行支付
        /// </summary>
        public String is_bank_pay { get; set; }
        /// <summary>
        /// Bank or scan payment references, returned when a payment is confirmed.
        /// </summary>
        public String pay_local_order { get; set; }

        public String pay_order { get; set; }

        public String pay_no { get; set; }

        public String qty { get; set; }

        /// <summary>
        /// Member card balance and points, passed through with the payment.
        /// </summary>
        public String is_promote_gift_coupon { get; set; }

        public String card_no { get; set; }

        public String balance { get; set; }

        public String issuer_merchant { get; set; }

        public String flow_no { get; set; }

        public String current_integral { get; set; }

        public String total_integral { get; set; }

        /// <summary>
        /// 是否预支付（传2）
        /// </summary>
        public String coupon_prepay_type { get; set; }

        /// <summary>
        /// 是否已选择批量付券
        /// </summary>
        public String coupon_is_select { get; set; }

        /// <summary>
        /// 是否扫码支付
        /// </summary>
        public String is_scan { get; set; }
    }
}
