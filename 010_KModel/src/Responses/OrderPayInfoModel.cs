/*
 * Holds payment flags for an order, such as quick pay, exchange, gift and member code pay, plus a
 * coupon payment description. All are strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class OrderPayInfoModel
    {
        public string is_quick_pay { set; get; }
        public string has_exchange { set; get; }
        public string has_gift { set; get; }
        public string is_whole_item_gift { set; get; }
        public string coupon_pay_desc { set; get; }

        public string member_code_pay { set; get; }
    }


}
