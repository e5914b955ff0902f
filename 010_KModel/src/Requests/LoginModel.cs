using System;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 登录模型
    /// </summary>

    public class LoginModel
    {
        /// <summary>
        /// 场景
        /// </summary>
        public String Scene { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public String Account { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public String Password { get; set; }
        /// <summary>
        /// 服务器类型
        /// </summary>
        public String Server_Type { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public String Server_Name { get; set; }

        /// <summary>
        /// 企业编码
        /// </summary>
        public String Company_Code { get; set; }
        /// <summary>
        /// 门店编码
        /// </summary>
        public String Branch_Code { get; set; }
        /// <summary>
        /// POS编码
        /// </summary>
        public String Pos_Code { get; set; }
        /// <summary>
        /// 仓库编码
        /// </summary>
        public String store_house_no { get; set; }
        /// <summary>
        /// 登陆门店的ID
        /// </summary>
        public String shop_admin_id { get; set; }
        /// <summary>
        /// 代收款
        /// </summary>
        public string is_proxy { get; set; }
        /// <summary>
        /// 外卖
        /// </summary>
        public string is_takeout { get; set; }
        /// <summary>
        /// 练习模式
        /// </summary>
        public string is_practice { get; set; }
        /// <summary>
        /// erp不同节点：如：ADF的v363和v1010
        /// </summary>
        public String erp_no { get; set; }

        /// <summary>
        /// 会员登陆内容
        /// </summary>
        public String share_setting_id { get; set; }
    }
}
