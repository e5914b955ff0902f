using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 订单打印模型
    /// </summary>
    public class OrderPrintModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string id { get; set; }
    }
}
