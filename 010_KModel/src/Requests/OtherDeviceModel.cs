using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 其他设备模型
    /// </summary>
    public class OtherDeviceModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 请求数据
        /// </summary>
        public string req_data { get; set; }
    }
}
