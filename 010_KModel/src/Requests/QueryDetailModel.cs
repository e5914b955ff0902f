using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 查询交易流水详情
    /// </summary>
    public class QueryDetailModel
    {
        /// <summary>
        /// 交易流水编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
    }
}
