namespace K.Model.Responses
{
    /// <summary>
    /// Whole-order discount result; min_price_msg is text to show when a minimum price limits the
    /// discount.
    /// </summary>
    public class WholeOrderDiscountResultModel
    {
        /// <summary>
        /// 整单折扣
        /// </summary>
        public string discount { get; set; }
        /// <summary>
        /// 商品总金额
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 折让金额
        /// </summary>
        public string sum_discount_amt { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 授权信息
        /// </summary>
        public string auth_type { get; set; }
        /// <summary>
        /// 最低限价
        /// </summary>
        public string min_price_msg { get; set; }
    }
}
