/*
 * Pairs a token with an id string; both stay null until set.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 订单还原
    /// </summary>
    public class OrderRestoreModel
    {
        public string token { get; set; }
        public string id { get; set; }
    }
}
