/*
 * Holds the result of checking a gift or coupon: amounts, codes, names, dates, disable state and
 * vip fields, plus the text for a dialog. The earlier fields use their JSON names directly as
 * property names. The dialog and vip fields at the end keep PascalCase C# names and bind to
 * snake_case keys through JsonProperty attributes. Every value is a string.
 */
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class GiftCheckModel
    {
        public string amount { get; set; }
        public string no { get; set; }
        public string coupon_type { get; set; }
        public string coupon_name { get; set; }
        public string item_name { get; set; }
        public string item_code { get; set; }
        public string exchange_enddate { get; set; }
        public string reference_retail_price { get; set; }
        public string item_unit { get; set; }
        public string pay_no { get; set; }
        public string coupon_mold { get; set; }
        public string coupon_deduction_money { get; set; }
        public string coupon_no { get; set; }
        public string vip_online_status { get; set; }
        /// <summary>
        /// disable_reason pairs with is_disable, but nothing here keeps the two consistent.
        /// </summary>
        public string disable_reason { get; set; }
        public string expire_date { get; set; }
        public string is_disable { get; set; }




		public string name { get; set; }

        public string qty { get; set; }

        /// <summary>
        /// 1-是，0-否，促销优惠使用的赠送券
        /// </summary>
        public string is_promote_gift_coupon { get; set; }
        /// <summary>
        /// The attribute ties CancelText to the cancel_text key, so the C# name can change without
        /// changing the JSON.
        /// </summary>
        [JsonProperty("cancel_text")]
        public string CancelText { get; set; }
        /// <summary>
        /// 弹框默认选中1-ok,2-cancel
        /// </summary>
        [JsonProperty("default")]
        public string Default { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("ok")]
        public string Ok { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// The JSON keys for these two vip values come from the attributes, so renaming the
        /// properties leaves binding unchanged as long as the attribute strings stay.
        /// </summary>
        [JsonProperty("vip_cls_no")]
        public string VipClsNo { get; set; }
        [JsonProperty("vip_no")]
        public string VipNo { get; set; }
    }
}
