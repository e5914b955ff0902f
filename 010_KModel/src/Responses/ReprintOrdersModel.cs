namespace K.Model.Responses
{
    /// <summary>
    /// One row in the reprint order list.
    /// </summary>
    public class ReprintOrdersModel
    {
        /// <summary>
        /// Carries no doc comment; line_id is used here as in other list rows.
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 单据时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string vip_phone { get; set; }
    }
}
