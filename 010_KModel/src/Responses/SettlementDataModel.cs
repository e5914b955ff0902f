/*
 * Holds a shift or daily settlement result as plain data with no behaviour. SettlementDataModel
 * carries one current SettlementDutyModel plus a list of them, and each duty splits its totals
 * into sale, member-recharge and extra-income sections. Each section has a title, totals, a pay-in
 * amount and three lists of pay rows, so one routine can walk every section the same way. Amounts,
 * counts and flags are all strings, so callers must parse them before doing any arithmetic.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// prints is typed object, so callers must inspect or cast it themselves.
    /// </summary>
    public class SettlementDataModel
    {
        /// <summary>
        /// 汇总列表 只有在交接班时按结算里的结算模式获取
        /// </summary>
        public List<SettlementDutyModel> daily_settlement { get; set; }

        /// <summary>
        /// 当前交班信息
        /// </summary>
        public SettlementDutyModel duty_settlement { get; set; }

        /// <summary>
        /// 是否打开钱箱
        /// </summary>
        public string open_cash_box { get; set; }

        /// <summary>
        /// 补录小票打印内容，其打印模式需要是1（服务端模式）
        /// </summary>
        public object prints { get; set; }
    }

    /// <summary>
    /// One settlement record; this same type serves both the single duty_settlement and each
    /// daily_settlement entry, so one reader can handle either.
    /// </summary>
    public class SettlementDutyModel
    {
        /// <summary>
        /// 销售
        /// </summary>
        public SettlementSaleModel sale { get; set; }

        /// <summary>
        /// 会员充值
        /// </summary>
        public SettlementVipModel vip_charge { get; set; }

        /// <summary>
        /// 其他加储值
        /// </summary>
        public SettlementExtraModel extra_income { get; set; }

        /// <summary>
        /// 操作总金额
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 操作总数量
        /// </summary>
        public string total_num { get; set; }

        /// <summary>
        /// 收银员编号
        /// </summary>
        public string cashier_no { get; set; }

        /// <summary>
        /// 收银员姓名
        /// </summary>
        public string cashier_name { get; set; }

        /// <summary>
        /// pos机号
        /// </summary>
        public string pos_no { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string branch_name { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public string on_date { get; set; }

        /// <summary>
        /// 应交款金额
        /// </summary>
        public string pay_in_amt { get; set; }


        /// <summary>
        /// 结算类型 duty日结，daily 交接
        /// </summary>
        public string settle_type { get; set; }

        /// <summary>
        /// add new 2016-11-28 注：如果data中存在提示信息 可用此key显示出来给前端
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 页面的交班时间
        /// </summary>
        public string print_time { get; set; }

        public BillSettingModel Bill_setting { get; set; }
    }

    /// <summary>
    /// Extra-income section: it has the header fields shared with the sale and member sections, but
    /// not their per-kind count breakdowns, and its pay rows carry no detail block.
    /// </summary>
    public class SettlementExtraModel
    {
        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }

        /// <summary>
        /// pays, not_pay_in_pays and pay_in_pays share one row type, and each stays null when the
        /// payload leaves it out, so check before iterating.
        /// </summary>
        public List<SettlementExtraPayModel> pays { get; set; }

        public List<SettlementExtraPayModel> not_pay_in_pays { get; set; }

        public List<SettlementExtraPayModel> pay_in_pays { get; set; }
    }

    public class SettlementExtraPayModel
    {
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }
    }

    /// <summary>
    /// Sale section: adds sale, return and exchange amount and count pairs beside the shared header
    /// fields.
    /// </summary>
    public class SettlementSaleModel
    {
        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }

        public string sale_amt { get; set; }

        public string sale_num { get; set; }

        public string return_amt { get; set; }

        public string return_num { get; set; }

        public string exchange_amt { get; set; }

        public string exchange_num { get; set; }

        public List<SettlementSalePayModel> pays { get; set; }

        public List<SettlementSalePayModel> not_pay_in_pays { get; set; }

        public List<SettlementSalePayModel> pay_in_pays { get; set; }
    }

    /// <summary>
    /// Sale pay row; detail stays null unless the payload supplies it, and is_show_detail sits
    /// beside it.
    /// </summary>
    public class SettlementSalePayModel
    {
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public SettlementSalePayDetailModel detail { get; set; }

        /// <summary>
        /// 是否重新计算
        /// </summary>
        public string is_show_detail { get; set; }
    }

    /// <summary>
    /// Breakdown under a sale or member pay row; both row types point at this one class, so a
    /// change here alters both.
    /// </summary>
    public class SettlementSalePayDetailModel
    {
        public string sum_amt { get; set; }

        /// <summary>
        /// Unlike sum_amt and this field, total_qty below starts as an empty string, so on an unset
        /// instance it reads "" where these two read null.
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string total_qty { get; set; } = "";
    }

    /// <summary>
    /// Member-recharge section: adds recharge, card-refund and credit amount and count pairs to the
    /// shared header fields.
    /// </summary>
    public class SettlementVipModel
    {
        public string title { get; set; }

        public string total_amt { get; set; }

        public string total_num { get; set; }

        public string pay_in_amt { get; set; }

        public List<SettlementVipPayModel> pays { get; set; }

        public List<SettlementVipPayModel> not_pay_in_pays { get; set; }

        public List<SettlementVipPayModel> pay_in_pays { get; set; }

        public string recharge_amt { get; set; }

        public string recharge_num { get; set; }

        public string refund_card_amt { get; set; }

        public string refund_card_num { get; set; }

        public string credit_amt { get; set; }

        public string credit_num { get; set; }
    }

    /// <summary>
    /// Member pay row; it reuses the sale detail type but has no is_show_detail flag.
    /// </summary>
    public class SettlementVipPayModel
    {
        public string pay_name { get; set; }

        public string pay_no { get; set; }

        public string pay_amt { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public SettlementSalePayDetailModel detail { get; set; }
    }
}
