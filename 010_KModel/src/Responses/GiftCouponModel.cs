namespace K.Model.Responses
{
   /// <summary>
   /// One gift coupon with its detail block. coupon_info may be null.
   /// </summary>
   public class GiftCouponModel
    {
        /// <summary>
        /// 优惠券金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 优惠券号码
        /// </summary>
        public string coupon_no { get; set; }

        /// <summary>
        /// 优惠券信息
        /// </summary>
        public CouponInfo coupon_info { get; set; }
    }
    
    /// <summary>
    /// Coupon detail. useType is the only int, so a missing value becomes 0 and matches neither
    /// listed mode.
    /// </summary>
    public class CouponInfo
    {
        /// <summary>
        /// 优惠券编号
        /// </summary>
        public string couponCode { get; set; }

        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string couponName { get; set; }

        /// <summary>
        /// 优惠券分类编码
        /// </summary>
        public string couponCls { get; set; }

        /// <summary>
        /// 优惠券分类名称
        /// </summary>
        public string couponClsName { get; set; }

        /// <summary>
        /// 优惠券条码
        /// </summary>
        public string barcode { get; set; }

        /// <summary>
        /// 优惠券号有效期
        /// </summary>
        public string expireDate { get; set; }

        /// <summary>
        /// 商品名
        /// </summary>
        public string itemName { get; set; }

        /// <summary>
        /// 参考零售价
        /// </summary>
        public string retailPrice { get; set; }

        /// <summary>
        /// 优惠券类型
        /// </summary>
        public string couponType { get; set; }


        /// <summary>
        /// Exchange source as text.
        /// </summary>
        public string exchange_source { get; set; }

        /// <summary>
        /// Second coupon type, separate from couponType.
        /// </summary>
        public string couponType2 { get; set; }

        /// <summary>
        /// 优惠券抵扣金额
        /// </summary>
        public string couponDeductionMoney { get; set; }

        /// <summary>
        /// 1-券本身验密,2-券下载验密（使用会员验密）
        /// </summary>
        public int useType { get; set; }
    }
}
