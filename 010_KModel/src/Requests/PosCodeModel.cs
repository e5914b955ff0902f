using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 获取POS码
    /// </summary>
    public class PosCodeModel
    {
        /// <summary>
        ///令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        ///pos编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 认证用户编码
        /// </summary>
        public string auth_user_code { get; set; }
        /// <summary>
        /// 认证用户密码
        /// </summary>
        public string auth_user_password { get; set; }
        /// <summary>
        /// 代收
        /// </summary>
        public string is_proxy { get; set; }
        /// <summary>
        /// 外卖
        /// </summary>
        public string is_takeout { get; set; }
    }
}
