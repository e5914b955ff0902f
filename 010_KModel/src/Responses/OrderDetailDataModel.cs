/*
 * Wraps the list of sorted detail lines, each an OrderDetailListModel, for an order's detail view.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单详情分拣明细数据
    /// </summary>

    public class OrderDetailDataModel
    {
        public List<OrderDetailListModel> list { get; set; }
    }
}
