using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// Refund lines keyed by row, each with a quantity and an amount as strings.
    /// </summary>
    public class OrderRefundDataModel
    {
        /// <summary>
        /// 列表
        /// </summary>
        public List<OrderRefundListModel> list { get; set; }
    }
    /// <summary>
    /// row must match a line of the order that is being refunded.
    /// </summary>
    public class OrderRefundListModel
    {
       /// <summary>
       /// 行号
       /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty
        {
            get;
            set;
        }
        /// <summary>
        /// 金额
        /// </summary>
        public string amount
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 请求
    /// </summary>
    
    public class OrderRefundModel
    {
        /// <summary>
        /// token
        /// </summary>
        public String token { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public String id { get; set; }
        /// <summary>
        /// Lines to refund; the id given above selects the order.
        /// </summary>
        public OrderRefundDataModel data { get; set; }
    }
}
