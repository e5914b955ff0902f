/*
 * Pairs a token with a code string; neither has a default value.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 商品其他模型
    /// </summary>

    public class ItemOtherModel
    {
        public string token { get; set; }
        public string code { get; set; }
    }
}
