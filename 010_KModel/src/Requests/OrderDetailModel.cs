using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 查询订单详情
    /// </summary>

    public class OrderDetailModel
    {
        /// <summary>
        /// token
        /// </summary>
        public String token { get; set; }
        /// <summary>
        /// id
        /// </summary>
        public string id { get; set; }
    }
}
