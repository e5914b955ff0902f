namespace K.Model.Responses
{
    /// <summary>
    /// A shared settings record. The per-platform settings are raw strings that need parsing on
    /// their own.
    /// </summary>
    public class ShareSettingDataModel
    {
        /// <summary>
        /// 唯一识别号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// [母] 商编
        /// </summary>
        public string parent_company_no { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string brh_no { get; set; }

        /// <summary>
        /// 终端号
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 服务器类型
        /// </summary>
        public string server_type { get; set; }

        /// <summary>
        /// 上传设置终端名称
        /// </summary>
        public string server_name { get; set; }

        /// <summary>
        /// [当前登录]终端类型
        /// </summary>
        public string device_type { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string erp_name { get; set; }

        /// <summary>
        /// 看构架模式
        /// </summary>
        public string run_mode { get; set; }

        /// <summary>
        /// 最近上传
        /// </summary>
        public string upload_time { get; set; }

        /// <summary>
        /// 有效天数 天数
        /// </summary>
        public string valid_days { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        public string expire_time { get; set; }

        /// <summary>
        /// 是否过期
        /// </summary>
        public string is_expire { get; set; }

        /// <summary>
        /// QR code value for the shared settings.
        /// </summary>
        public string qr_code { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string desc { get; set; }

        /// <summary>
        /// 共享windows设置
        /// </summary>
        public string windows_setting { get; set; }

        /// <summary>
        ///  共享android普通设置
        /// </summary>
        public string android_setting { get; set; }

        /// <summary>
        /// 共享android自助机页面设置
        /// </summary>
        public string android_self_setting { get; set; }

        /// <summary>
        /// 应用设置
        /// </summary>
        public string front_common_setting { get; set; }

    }

    /// <summary>
    /// Shared UI setting; only theme is read here.
    /// </summary>
    public class CommonShareSetting
    {
        /// <summary>
        /// Theme name.
        /// </summary>
        public string theme { get; set; }
    }
}
