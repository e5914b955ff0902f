/*
 * Collects configuration switches and settings: label layout, cashbox and keyboard, coupons and
 * vip, proxy, dual screen, password display and many on/off flags. Every flag is a string code
 * rather than a bool, and the codes differ by field: some use 1 and 2, others 0 and 1. The only
 * nested object, dual_screen_setting, carries the second screen's detailed settings.
 */
namespace K.Model.Responses
{
    public class ConfigModel
    {
        /// <summary>
        /// 是否系统设置银行类型列表及参与活动的支付类型,1-限制
        /// </summary>
        public string is_bank_item_marketing { get; set; }
        /// <summary>
        /// pos刷卡抬头信息是否显示1-显示，2-不显示
        /// </summary>
        public string pos_auth_swipe_card_switch { get; set; }
        /// <summary>
        /// The label_ fields form one group for label layout. Width, column and row are strings and
        /// must be parsed before they are used for sizing.
        /// </summary>
        public string label_width { get; set; }
        public string label_column { get; set; }
        public string label_row { get; set; }
        public string label_show_name { get; set; }
        public string label_show_code { get; set; }
        public string label_show_image { get; set; }
        public string label_show_price { get; set; }
        public string label_show_spec { get; set; }

        /// <summary>
        /// CartDataModel has a separate item_rows property, and nothing here links the two values.
        /// </summary>
        public string Item_rows { get; set; }
        public string Cashbox { get; set; }
        public string win_keyboard_mode { get; set; }
        public string Branch_24hour { get; set; }
        /// <summary>
        /// Like every switch here, this is text, so compare it against the exact code string
        /// instead of treating any non-empty value as on.
        /// </summary>
        public string pos_cashbox_open_password { get; set; }
        public string pos_coupon_manage_switch { get; set; }
        public string is_support_coupon_vip_query { get; set; }
        /// <summary>
        /// 是否支持代理记账，1-显示，2-隐藏
        /// </summary>
        public string is_proxy_show { get; set; }
        public string is_recharge_custom_amount { get; set; }
        public string pos_auth_card_switch { get; set; }
        public string is_takeout { get; set; }
        public string proxy_port { get; set; }
        public string preset_item_exist { get; set; }
        public string vip_type { get; set; }
        public string Pos_Card_Pwd { get; set; }


        /// <summary>
        /// This is the message text that sits beside Pos_Card_Pwd. The two are set independently,
        /// and neither implies the other.
        /// </summary>
        public string pos_card_pwd_error_msg { get; set; }




        public string is_show_discount { get; set; }
        /// <summary>
        /// 是否有副屏，1-有
        /// </summary>
        public string is_dual_screen { get; set; }
        /// <summary>
        /// This stays null unless it is set, even when is_dual_screen reports a second screen, so
        /// check it for null before reading its fields.
        /// </summary>
        public DoubleScreenSetModel dual_screen_setting { get; set; }

        /// <summary>
        /// 11.7.0	
        /// 功能设置-全局设置-操作员认证时-修改密码 列表指证密码菜单是否显示 
        /// 值：0-否，1-是
        /// 新增：is_display_change_password
        /// </summary>
        public string is_display_change_password { get; set; }

        /// <summary>
        /// AboutDataModel also has an erp_name property. The two are separate, with no link between
        /// them.
        /// </summary>
        public string erp_name { get; set; }

        /// <summary>
        /// ERP15.6
        /// 会员等级升级方式等级升级方式1-消费额 2-积分
        /// </summary>
        public string is_support_vip_plus { get; set; }

        /// <summary>
        /// 动画领取优惠券： 1-可用券显示领券动画，2-可用券不显示领券动画（只展示数量）
        /// </summary>
        public string is_cashier_animation { get; set; }


        /// <summary>
        /// 搜索列表位于页面是否可输入编码，删除键等快捷键是否生效。1-显示，2-隐藏
        /// </summary>
        public string is_input_search { get; set; }

        /// <summary>
        /// 预置码下是否输入其他二次商品编写
        /// </summary>
        public string is_preset_item_secondary { get; set; }

        /// <summary>
        /// 挂单是否验密退出收银1-退出，2-不退出
        /// </summary>
        public string hang_can_exit_pos { get; set; }
        /// <summary>
        /// 是否支持打印导购小票 1-是 2-否
        /// </summary>
        public string is_support_print_saleman_group { get; set; }

        /// <summary>
        /// POS储值卡消费支持会员支付 1-开启
        /// </summary>
        public string is_vip_pay_first { get; set; }

        /// <summary>
        /// 储值卡退款禁止修改明细 1-禁止 2-不禁止
        /// </summary>
        public string is_not_edit_vip_refund_card { get; set; }

    }
}
