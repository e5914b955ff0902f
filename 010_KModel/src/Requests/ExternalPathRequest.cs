using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// Category and Type must be paired as the summary above lists them.
    /// </summary>
    public class ExternalPathRequest
    {
        /// <summary>
        /// 类别 xdd vip
        /// </summary>
        public String Category { get; set; }
        /// <summary>
        /// 类型 xdd=>(quickpay) vip=>("register","affirm","pay")
        /// </summary>
        public String Type { get; set; }
        /// <summary>
        /// Token
        /// </summary>
        public String Token { get; set; }
    }
}
