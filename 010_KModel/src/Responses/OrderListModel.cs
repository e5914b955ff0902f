/*
 * One row of the shown order list: id, time, member name and total amount, all as strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 展示列表数据模型
    /// </summary>
    public class OrderListModel
    {
        public string id { get; set; }
        public string time { get; set; }

        public string vip_name { get; set; }

        public string total_amount { set; get; }
    }
}
