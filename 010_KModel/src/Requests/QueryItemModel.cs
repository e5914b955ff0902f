using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 查询模型
    /// </summary>

    public class QueryItemModel
    {
        /// <summary>
        /// is_auto_stock asks for stock figures in the same query.
        /// </summary>
        public string code { get; set; }
        public string token { get; set; }
        /// <summary>
        /// 分类编码
        /// </summary>
        public string item_clsno { get; set; }
        /// <summary>
        /// 是否自动库存
        /// </summary>
        public string is_auto_stock { get; set; }
    }
}
