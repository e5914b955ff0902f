namespace K.Model.Responses
{
    /// <summary>
    /// Result of creating a member: user id, default password and member number.
    /// </summary>
    public class RegisterVIPResultModel
    {
        /// <summary>
        /// 用户 ID
        /// </summary>
        public string user_id { get; set; }

        /// <summary>
        /// 默认密码
        /// </summary>
        public string default_pwd { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string vip_no { get; set; }
    }
}
