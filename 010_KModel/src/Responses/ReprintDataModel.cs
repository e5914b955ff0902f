using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Reprint lookup: candidate orders, the selected order, and the limit on how many days back a
    /// receipt may be reprinted.
    /// </summary>
    public class ReprintDataModel
    {
        /// <summary>
        /// 订单
        /// </summary>
        public List<ReprintOrdersModel> orders { get; set; }

        /// <summary>
        /// 当前订单
        /// </summary>
        public ReprintOrderModel order { get; set; }

        /// <summary>
        /// 最大补录天数
        /// </summary>
        public string reprint_max_days { get; set; }

        /// <summary>
        /// 最大补录天数提示
        /// </summary>
        public string reprint_max_days_info { get; set; }
    }
}
