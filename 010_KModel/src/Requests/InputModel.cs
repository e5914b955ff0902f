using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 商品录入请求模型
    /// </summary>

    public class InputModel
    {
        /// <summary>
        ///  令牌
        /// </summary>
        public String token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public String scene { get; set; }
        /// <summary>
        ///  商品码
        /// </summary>
        public String code { get; set; }
        /// <summary>
        /// 方式
        /// </summary>
        public String way { get; set; }
        /// <summary>
        /// 是否加价
        /// </summary>
        public String is_add_item_price { get; set; }
        /// <summary>
        /// 加价金额
        /// </summary>
        public String in_price { get; set; }
        /// <summary>
        /// 营业员
        /// </summary>
        public String in_saleman { get; set; }
        /// <summary>
        /// Extra flag sent along with item entry.
        /// </summary>
        public String is_analyze { get; set; }
    }
}
