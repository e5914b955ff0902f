/*
 * Holds a token, code and way as strings; String and string name the same type.
 */
using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 商品录入
    /// </summary>

    public class OperateItemAddModel
    {
        public String token { get; set; }
        public string code { get; set; }
        public string way { get; set; }
    }
}
