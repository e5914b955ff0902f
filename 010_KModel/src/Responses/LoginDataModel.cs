/*
 * Carries what the login response returns: the company number; nested user, power, config,
 * function and setting objects; and a set of flags and values such as practice mode, debug and
 * fast VIP payment settings. All of them bind to JSON keys by name.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 登录数据模型
    /// </summary>
    public class LoginDataModel
    {
        public string company_no { set; get; }
        public UserModel User { set; get; }
        public PowerModel Power { set; get; }
        public ConfigModel Config { set; get; }
        public FuncsModel Funcs { set; get; }
        public SettingModel Setting { set; get; }
        public string log_save_days { set; get; }
        public string now { set; get; }
        /// <summary>
        /// Flags here are strings, not bools, so each check must compare the text value.
        /// </summary>
        public string Is_Practice { set; get; }
        public string is_recharge_must_vip { set; get; }
        public string Is_Show_Practice_Title { set; get; }
        public string debug { set; get; }
        public string title { set; get; }
        public string pos_vip_type { set; get; }
        public string pos_pay_vip_fast { set; get; }
        public string pos_pay_vip_fast_key { set; get; }
    }
}
