using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 换出 和 赠送列表请求模型
    /// </summary>

    public class ExChangeGoodsListModel
    {
        /// <summary>
        /// code narrows the list within the scene.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        public string code { get; set; }
    }
}
