using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// Reads the exchange details of one order.
    /// </summary>
    public class QueryExChangeOrderInfoModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string order_id { get; set; }
    }
}
