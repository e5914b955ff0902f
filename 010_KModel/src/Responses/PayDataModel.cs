/*
 * Holds what the payment step returns and what the till acts on afterwards. It carries totals and
 * paid, waiting and change amounts; payment lines and cart items; pay ways and status; member and
 * balance data; receipt and print payloads; dialog text; and voice and cash box switches. The same
 * file defines print template lines, named print entries and custom header and footer tickets.
 * Nearly every value is a string as sent in JSON. Members typed object are left by Newtonsoft as
 * raw JSON tokens for later code to read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 支付提交数据模型
    /// </summary>

    public class PayDataModel
    {
        /// <summary>
        /// 0：无提示 1：续卡 2：开卡
        /// </summary>
        public string vip_fast_operate { set; get; }
        /// <summary>
        /// 无现金模式：0：取消按钮有销售数据 1：取消按钮无销售数据
        /// </summary>
        public string cash_mode { set; get; }
        /// <summary>
        /// Names such as Finished and Wait_amt still bind to lower-case keys, because Newtonsoft
        /// falls back to case-insensitive matching when no attribute is given.
        /// </summary>
        public string Finished { get; set; }
        public string Wait_amt { get; set; }
        public string prom_amt { get; set; }
        public string paid_amt { get; set; }
        public string Dibs_amt { get; set; }
        public string curr_amt { get; set; }
        public string Total_qty { get; set; }
        public string Order_id { get; set; }
        /// <summary>
        /// A list of plain strings, separate from the typed cart lines in Item below.
        /// </summary>
        public List<string> items { get; set; }
        public string online_show_pay { get; set; }
        public string online_pay_assist { get; set; }
        public string online_pay_amount { get; set; }
        /// <summary>
        /// List holds payment lines and Item holds cart lines. Both are null when their keys are
        /// absent.
        /// </summary>
        public List<PayListModel> List { get; set; }
        public List<OrderCartListModel> Item { get; set; }
        public List<PayWayModel> pay_ways { get; set; }
        /// <summary>
        /// A nested status object, null when the response has no pay_status key.
        /// </summary>
        public PayStatusModel pay_status { get; set; }
        public List<string> amount_list { get; set; }
        public List<string> balance_list { get; set; }
        public string index { get; set; }
        public List<ExchangeModel> exchange_items { get; set; }
        public string company_name { get; set; }
        public string brh_no { get; set; }
        public string brh_name { get; set; }
        public string mac_no { get; set; }
        public string oper_no { get; set; }
        public string oper_name { get; set; }
        public string sale_time { get; set; }
        public string pay_remote_order { get; set; }
        public string open_cash_box { get; set; }
        public string voice_broadcast { get; set; }
        public string voice_type { get; set; }
        public string vip_no { get; set; }
        /// <summary>
        /// The attribute binds this PascalCase property to vip_cls_no, as in InputDataModel.
        /// </summary>
        [JsonProperty("vip_cls_no")]
        public string VipClsNo { set; get; }
        public string sum_point { get; set; }
        public string current_integral { get; set; }
        public string amount { get; set; }
        public string balance { get; set; }
        public string pre_balance { get; set; }
        public string curr_change { get; set; }
        public string change_balance { get; set; }
        public BillSettingModel Bill_setting { get; set; }
        public string is_wrap { get; set; }
        public string gift_amt { get; set; }
        public string title { get; set; }
        public PayRechargeVipModel vip { get; set; }
        public string pay_type { get; set; }
        public string scene { get; set; }
        public string pay_fail_message { get; set; }
        public string pay_fail_quick_key { get; set; }
        public string back_mode { get; set; }
        /// <summary>
        /// Typed object, so Newtonsoft stores the raw JSON token here (object, array or value).
        /// union_pay_print and business_print below are handled the same way.
        /// </summary>
        public object prints { set; get; }
        public DaulScreenModel dual_screen { set; get; }
        /// <summary>
        /// The stick print settings are a flag, two paths and text data, all strings. Nothing here
        /// checks that the paths exist.
        /// </summary>
        public string is_print_stick { set; get; }
        public string print_stick_exe_path { set; get; }
        public string print_stick_txt_path { set; get; }
        public string print_stick_txt_data { set; get; }
        /// <summary>
        /// Message, Ok, Cancel_Text and Default bind case-insensitively, so keys such as message or
        /// ok also fill them.
        /// </summary>
        public string Message { get; set; }
        public string Ok { get; set; }
        public string Cancel_Text { get; set; }
        public string Default { get; set; }
        public string pay_title { set; get; }
        public string curr_amt_notify { set; get; }
        /// <summary>
        /// Null when absent. Each entry pairs a printer name with its bill payload.
        /// </summary>
        public List<CookPrint> cook_print { set; get; }
        public string change_amount { set; get; }
        public string voice_pay_name { set; get; }
        public string voice_pay_amt { set; get; }
        public string member_code_pay { set; get; }
        public string pay_fail_operate { set; get; }
        public object union_pay_print { set; get; }
        #region 企业专享
        public object business_print { get; set; }
        #endregion

        #region 房车项目新增页头和页脚
        /// <summary>
        /// HeaderFooterInfo's constructor creates its header_footer list, so only this outer
        /// reference can be null.
        /// </summary>
        public HeaderFooterInfo header_footer_info { get; set; }
        #endregion
        /// <summary>
        /// 是否强制设置密码：1是0否
        /// </summary>
        public string vip_must_set_password { get; set; }
        /// <summary>
        /// 更改规格更多页按钮下方的可用支付说明
        /// </summary>
        public string cancel_vip_spec_msg { get; set; }
        /// <summary>
        /// payAction是否已确认执行
        /// </summary>
        public bool IsConfirmed { set; get; }
    }

    /// <summary>
    /// 打印模板数据
    /// </summary>
    public class PrintTemplateData
    {
        /// <summary>
        /// Null when absent, because nothing initialises this list.
        /// </summary>
        public List<PrintTemplate> print_infos { set; get; }
    }

    /// <summary>
    /// One print template line. Its type, describe_type and weight codes are strings, so they are
    /// compared as text; for example, weight "2" marks a divider line per its note.
    /// </summary>
    public class PrintTemplate
    {
        /// <summary>
        /// 打印数据类型
        /// </summary>
        public string type { set; get; }
        public string preview_text_value { set; get; }
        /// <summary>
        /// 打印内容，有变量格式(例如%date%)，将替换为真数据
        /// </summary>
        public string text_value { set; get; }
        /// <summary>
        /// Alignment, font and bold flag are free strings, and no allowed values are enforced here.
        /// </summary>
        public string text_align { set; get; }
        public string text_font { set; get; }
        public string is_bold { set; get; }
        /// <summary>
        /// 描述类型 0:空行 1:换行
        /// <para>1.type（ticket/key_name）下 “0”表示没有描述。取margin字段值，在每一行后面加上点位数量“.”</para>
        /// <para>margin（空白）:右侧的描述，上图的left</para>
        /// <para>top:左侧的描述，上图的right</para>
        /// <para>2.type（0）下margin字段值数量为“描述行数”（上图的top总行数）</para>
        /// <para>3.统一：text_value为左侧的内容 描述类型top（换行）的话left(m)在上一行，right(n)在下一行，以此类推</para>
        /// </summary>
        public string describe_type { set; get; }
        /// <summary>
        /// 值类型 0:正常 1:换行 2:分割线 3:放大
        /// </summary>
        public string weight { set; get; }
    }

    /// <summary>
    /// Pairs a printer name with a bill typed object. The bill is kept as a raw JSON token whose
    /// shape later code reads.
    /// </summary>
    public class CookPrint
    {
        public string print_name { set; get; }
        public object bill { set; get; }
    }
	/// <summary>
    /// 自定义页头页尾
    /// </summary>
    public class HeaderFooterInfo
    {
        /// <summary>
        /// 所有可用票据的页头和页尾
        /// </summary>
        public List<CustomTicket> header_footer { get; set; }
        /// <summary>
        /// Creates the list so header_footer is empty rather than null when the response omits it.
        /// When the key is present, Newtonsoft fills this same list by default.
        /// </summary>
        public HeaderFooterInfo()
        {
            header_footer = new List<CustomTicket>();
        }
    }

    /// <summary>
    /// One ticket's header or footer. For example, content "A\nB" means two separate print calls,
    /// one for A and one for B.
    /// </summary>
    public class CustomTicket
    {
        /// <summary>
        /// 票据类型 sale: 零售票，north：北区商户二维码票，rent：房车自动充值提醒票，offset：挂账票
        /// </summary>
        public string ticket_type { get; set; }
        /// <summary>
        /// 包含 '\n'的一行字符串，请分别打印，不能合并成一个打印参数
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 票据字体大小 small: 小型，medium: 中型， large: 大型
        /// </summary>
        public string size { get; set; }
    }
}
