using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 仓库请求
    /// </summary>

    public class HouseModel
    {
        /// <summary>
        /// Warehouse request selected by code.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
    }
}
