using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 预添加商品请求
    /// </summary>

    public class PreItemAddModel
    {
        /// <summary>
        /// Adds an item ahead of entry, either by code or by class number.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 种类
        /// </summary>
        public string kind { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 分类编码
        /// </summary>
        public string item_clsno { get; set; }
    }
}
