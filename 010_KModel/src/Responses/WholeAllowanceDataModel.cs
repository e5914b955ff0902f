namespace K.Model.Responses
{
    /// <summary>
    /// Whole-order allowance result along with the person who authorised it.
    /// </summary>
    public class WholeAllowanceDataModel
    {
        /// <summary>
        /// 信息
        /// </summary>
        public WholeAllowanceInfo allowance_info { get; set; }
        /// <summary>
        /// 经办人
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 经办类型
        /// </summary>
        public string auth_type { get; set; }
    }
    /// <summary>
    /// All amounts are strings; parse them before checking that sum_amt minus sum_allowance_amt
    /// equals sum_paid_amt.
    /// </summary>
    public class WholeAllowanceInfo
    {
        /// <summary>
        /// 折让总金额
        /// </summary>
        public string sum_allowance_amt { get; set; }
        /// <summary>
        /// 商品总金额
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 实付金额
        /// </summary>
        public string sum_paid_amt { get; set; }
    }
}
