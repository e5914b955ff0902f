/*
 * Holds a token, vip_no, user_id and two parallel sets of password fields, *_password and *_pwd,
 * plus an is_shopping_card flag.
 */
using K.Model.Responses;

namespace K.Model.Responses
{
    public class VipPasswordModel
    {
        public string token { get; set; }
        public string vip_no { get; set; }
        /// <summary>
        /// 会员旧密码
        /// </summary>
        public string old_password { get; set; }
        /// <summary>
        /// 会员新密码
        /// </summary>
        public string new_password { get; set; }
        /// <summary>
        /// 会员重复新密码
        /// </summary>
        public string repeat_password { get; set; }

        /// <summary>
        /// 是否是购物卡密码
        /// </summary>
        public string is_shopping_card { get; set; }

        /// <summary>
        /// This trio is separate from old/new/repeat_password; nothing here copies values between
        /// the sets or checks that new and repeat match.
        /// </summary>
        public string old_pwd { get; set; }
        public string new_pwd { get; set; }
        public string repeat_pwd { get; set; }
        public string user_id { get; set; }
    }
}
