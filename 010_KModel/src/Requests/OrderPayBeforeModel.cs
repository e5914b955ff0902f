using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 前置代收款
    /// </summary>

    public class OrderPayBeforeModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 授权编码
        /// </summary>
        public string code { get; set; }
    }
}
