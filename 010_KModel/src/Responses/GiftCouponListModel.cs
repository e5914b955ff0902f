using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 赠送券、积分券数据模型
    /// </summary>
    public  class GiftCouponListModel
    {
        /// <summary>
        /// 券总金额
        /// </summary>
        public string coupon_amt { get; set; }

        /// <summary>
        /// Coupons whose amounts add up to coupon_amt. The list may be null.
        /// </summary>
        public List<GiftCoupon> coupon_list { get; set; }
    }

    /// <summary>
    /// One gift or integral coupon line.
    /// </summary>
    public class GiftCoupon
    {
        /// <summary>
        /// Line identifier used when selecting the coupon.
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 券类型名称
        /// </summary>
        public string type_name { get; set; }

        /// <summary>
        /// 券分类编号
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 抵扣金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string usable_end_time { get; set; }

        /// <summary>
        /// 1-选中生效
        /// </summary>
        public string is_select { get; set; }

        /// <summary>
        /// Kept next to amt. The two are separate fields from the server.
        /// </summary>
        public string amount { get; set; }
    }
}
