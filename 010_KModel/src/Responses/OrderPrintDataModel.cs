/*
 * Wraps the print text returned for an order.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单打印数据模型
    /// </summary>

    public class OrderPrintDataModel
    {
        public string print_text { get; set; }
    }
}
