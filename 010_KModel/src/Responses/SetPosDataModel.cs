namespace K.Model.Responses
{
    /// <summary>
    /// Terminal settings reply. Most flags are "0"/"1" strings that control whether options are
    /// visible or enabled.
    /// </summary>
    public class SetPosDataModel
    {
        /// <summary>
        /// Settings values in effect; the flags around it control how they are displayed.
        /// </summary>
        public ShowData show_data { get; set; }
        /// <summary>
        /// Whether the proxy option is shown.
        /// </summary>
        public string is_proxy_show { get; set; }
        /// <summary>
        /// 是否已经存在预设商品
        /// </summary>
        public string preset_item_exist { get; set; }
        /// <summary>
        /// Whether the store id field is shown.
        /// </summary>
        public string is_storeid_show { get; set; }
        /// <summary>
        /// Number of preset items, as a string.
        /// </summary>
        public string preset_item_count { get; set; }
        /// <summary>
        /// Whether the terminal may set the preset items itself.
        /// </summary>
        public string is_client_set_preset_item { get; set; }
        
        /// <summary>
        /// Whether the preset item option is shown.
        /// </summary>
        public string is_preset_item_show { get; set; }

        /// <summary>
        /// 是否唤起小店多系统收款二维码
        /// </summary>
        public string is_xdd_pay_show { get; set; }

        /// <summary>
        /// 菜单项”预设商品“ 默认为disabled 状态
        /// </summary>
        public string preset_item_scope_disable { get; set; }

        /// <summary>
        /// 【复选框显示与否】控制 是否显示预设商品
        /// </summary>
        public string is_show_preset_item_disable { get; set; }

        /// <summary>
        /// 单据查看窗口上的【刷新商品】复选框显示与否
        /// </summary>
        public string is_fresh_preset_show { get; set; }

        /// <summary>
        /// 单据查看窗口上的【刷新商品】复选框状态为disabled
        /// </summary>
        public string is_fresh_preset_disable { get; set; }

        /// <summary>
        /// 启用商品用于识别的码中含有:餐码、物理码(关联了不同条码的商品)、盒码(带有过期日期的条码) 默认为0 1为启用
        /// </summary>
        public string is_plu_code_valid { get; set; }
        
        /// <summary>
        /// message, ok and title follow the same pattern as the other replies.
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// ok is text, not a bool.
        /// </summary>
        public string ok { get; set; }

        /// <summary>
        /// 手机作废销售订单
        /// </summary>
        public string phone { get; set; }

        /// <summary>
        /// Heading for a prompt in this reply.
        /// </summary>
        public string title { get; set; }
    }

    /// <summary>
    /// Current settings for the terminal. Flags are "0"/"1" strings; label_column is 1 for
    /// multi-column or 2 for single-column.
    /// </summary>
    public class ShowData
    {
        /// <summary>
        /// Whether input search is on.
        /// </summary>
        public string is_input_search { get; set; }

        /// <summary>
        /// 是否是资料管理里配置的预设商品
        /// </summary>
        public string is_preset_item_secondary { get; set; }

        /// <summary>
        /// 是否开启小店多系统支付扫二维码
        /// </summary>
        public string is_xdd_pay_open { get; set; }

        /// <summary>
        /// Terminal number.
        /// </summary>
        public string pos_code { get; set; }
        /// <summary>
        /// Whether proxy mode is on.
        /// </summary>
        public string is_proxy { get; set; }

        /// <summary>
        /// 1多栏模式 2单栏模式
        /// </summary>
        public string label_column { get; set; }
        /// <summary>
        /// Store id.
        /// </summary>
        public string store_id { get; set; }
        /// <summary>
        /// 1餐饮
        /// </summary>
        public string business_code { get; set; }
         
        /// <summary>
        /// Whether takeout is on.
        /// </summary>
        public string is_takeout { get; set; }

        /// <summary>
        /// 是否显示预设商品
        /// </summary>
        public string is_show_preset_item { get; set; }

        /// <summary>
        /// 是否开启双屏模式
        /// </summary>
        public string is_dual_screen { get; set; }

        /// <summary>
        /// 范围
        /// </summary>
        public string preset_item_scope { get; set; }

        /// <summary>
        /// 小店多系统支付扫二维码 配置信息
        /// </summary>
        public XddPaySetting xdd_pay_setting { get; set; }

        /// <summary>
        /// 是否开启收银动画
        /// </summary>
        public string is_cashier_animation { get; set; }

        /// <summary>
        /// '是否启用合并相同行商品
        /// </summary>
        public string is_merge_same_rows { get; set; }
         
        /// <summary>
        /// Whether preset items are refreshed.
        /// </summary>
        public string is_fresh_preset { get; set; }

        /// <summary>
        /// 启用商品用于识别的码中含有:餐码、物理码(关联了不同条码的商品)、盒码(带有过期日期的条码) 默认为0 1为启用
        /// </summary>
        public string is_plu_code_valid { get; set; }

        /// <summary>
        /// 是否开启语音播报
        /// </summary>
        public string is_voice_broadcast { get; set; }

        /// <summary>
        /// 是否开启kg切换显示
        /// </summary>
        public string is_kg_switch_display { get; set; }
    }

    /// <summary>
    /// Settings for the store QR payment. It holds key and return_password values, so keep it out
    /// of logs.
    /// </summary>
    public class XddPaySetting
    {
        /// <summary>
        /// mid
        /// </summary>
        public string mid { get; set; }

        /// <summary>
        /// key
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 退款md5key
        /// </summary>
        public string return_password { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string store_id { get; set; }

        /// <summary>
        /// 输入门店号码
        /// </summary>
        public string store_id_enable { get; set; }

        /// <summary>
        /// 短信验证码
        /// </summary>
        public string sms_code { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string phone { get; set; }
    }

    /// <summary>
    /// Printer settings to save; has the same fields as ShowPrintSettingData.
    /// </summary>
    public class SetPrinterSettingDataModel
    {
        /// <summary>
        /// 模板间时间间隔
        /// </summary>
        public string print_interval { get; set; }

        /// <summary>
        /// 文本打印
        /// </summary>
        public string text_print { get; set; }

        /// <summary>
        /// 打印提货单
        /// </summary>
        public string print_pick_order { get; set; }

        /// <summary>
        /// 打印导购信息和群体
        /// </summary>
        public string print_saleman_and_group { get; set; }
    }

    /// <summary>
    /// Printer settings as displayed; keep it in step with SetPrinterSettingDataModel.
    /// </summary>
    public class ShowPrintSettingData
    {
        /// <summary>
        /// 模板间时间间隔
        /// </summary>
        public string print_interval { get; set; }

        /// <summary>
        /// 文本打印
        /// </summary>
        public string text_print { get; set; }

        /// <summary>
        /// 打印提货单
        /// </summary>
        public string print_pick_order { get; set; }

        /// <summary>
        /// 打印导购信息和群体
        /// </summary>
        public string print_saleman_and_group { get; set; }
    }
}
