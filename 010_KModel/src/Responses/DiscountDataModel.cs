namespace K.Model.Responses
{
    /// <summary>
    /// Discount result. New_amount should equal Orig_amount minus Discount_amount, e.g. 100.00
    /// minus 15.00 gives 85.00.
    /// </summary>
    public class DiscountDataModel
    {
        /// <summary>
        /// 商品原始金额
        /// </summary>
        public string Orig_amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string Discount_amount { get; set; }

        /// <summary>
        /// 优惠后的应付金额
        /// </summary>
        public string New_amount { get; set; }
    }
}
