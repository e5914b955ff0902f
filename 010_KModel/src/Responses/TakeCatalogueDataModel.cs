using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Catalogue for the takeaway screen; the counts are strings and need parsing before they are
    /// added up or compared.
    /// </summary>
    public class TakeCatalogueDataModel
    {
        /// <summary>
        /// 待处理订单数量
        /// </summary>
        public string untreated_count { get; set; }
        /// <summary>
        /// 平台信息
        /// </summary>
        public List<TakePlatform> takeout_platforms { get; set; }
        /// <summary>
        /// 状态信息
        /// </summary>
        public List<TakeOrderState> order_status { get; set; }
        /// <summary>
        /// 退款状态信息
        /// </summary>
        public List<TakeOrderState> refund_status { get; set; }
        /// <summary>
        /// 打印类型
        /// </summary>
        public List<TakeOrderPrintType> print_types { get; set; }
    }
    /// <summary>
    /// A delivery platform; its id is what TakeOrderModel.takeout_platform_id refers to.
    /// </summary>
    public class TakePlatform
    {
        /// <summary>
        /// 平台编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 平台名称
        /// </summary>
        public string name { get; set; }
    }
    /// <summary>
    /// Used for both order states and refund states, so an id is only meaningful within the list it
    /// came from.
    /// </summary>
    public class TakeOrderState
    {
        /// <summary>
        /// 状态编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 当前状态下的订单数量
        /// </summary>
        public string count { get; set; }
        /// <summary>
        /// 状态名称
        /// </summary>
        public string name { get; set; }
    }
    /// <summary>
    /// A print category with its order count, kept as a string.
    /// </summary>
    public class TakeOrderPrintType
    {
        public string id { get; set; }
        public string name { get; set; }
        public string count { get; set; }
    }
}
