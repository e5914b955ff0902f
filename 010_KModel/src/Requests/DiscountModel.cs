/*
 * Pairs a token with a discount value kept as an unparsed string.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 请求
    /// </summary>

    public class DiscountModel
    {
        public string token { get; set; }
        public string discount { get; set; }
    }
}
