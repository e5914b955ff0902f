/*
 * Groups a token, user credentials and an auth_type/auth_value pair as settable strings; nothing
 * here checks or fills them.
 */
using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 权限实体类
    /// </summary>

    public class AuthModel
    {
        public String token { get; set; }
        public String user_no { get; set; }
        public String password { get; set; }
        public String code { get; set; }
        public String auth_type { get; set; }
        public String auth_value { get; set; }
    }
}
