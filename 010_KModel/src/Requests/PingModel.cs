using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    ///Ping的参数
    /// </summary>
    public class PingModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 服务器类型
        /// </summary>
        public string server_type { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string server_name { get; set; }
        /// <summary>
        /// 超时
        /// </summary>
        public int timeout { get; set; }
    }
}
