using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 查询单页模型
    /// </summary>

    public class OrderPageModel
    {
        /// <summary>
        /// operate chooses which page is returned.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string operate { get; set; }
    }
}
