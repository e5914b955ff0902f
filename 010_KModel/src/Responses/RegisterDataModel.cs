namespace K.Model.Responses
{
    /// <summary>
    /// Terminal registration request and reply. When auto is "1" the terminal number is assigned;
    /// pos_code then returns the confirmed number.
    /// </summary>
    public class RegisterData
    {
        /// <summary>
        /// Store number the terminal registers under.
        /// </summary>
        public string brh_no { get; set; }

        /// <summary>
        /// 1-自动分配机号 0-手动分配机号
        /// </summary>
        public string auto { get; set; }

        /// <summary>
        /// 3位长度 存储登记指令
        ///【返回数据为分配后确认的机号】
        /// </summary>
        public string pos_code { get; set; }
    }
    /// <summary>
    /// Registration result. Pos_Code is capitalised, unlike the other keys, yet Newtonsoft.Json
    /// matches names case-insensitively by default.
    /// </summary>
    public class RegisterDataModel
    {
        /// <summary>
        /// POS机号
        /// </summary>
        public string Pos_Code { get; set; }

        /// <summary>
        /// ERP门店编号最长20
        /// </summary>
        public string erp_no { get; set; }

        /// <summary>
        /// ERP门店名称 最长80
        /// </summary>
        public string erp_name { get; set; }
    }
}
