using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 行数据
    /// </summary>
    public class OrderRowModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string operate { get; set; }
    }
}
