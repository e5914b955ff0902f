using System.Collections.Generic;

namespace K.Model.Responses
{
    public class CartDataModel
    {
        /// <summary>
        /// 商品原流水，同'订单金额',APP兼容处理
        /// </summary>
        public string Tatal_amount { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public string Total_amount { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string Total_qty { get; set; }

        /// <summary>
        /// 商品促销折扣之和
        /// </summary>
        public string Total_promote_amt { get; set; }
        /// <summary>
        /// 商品促销折扣店位与隐藏，1-显示，2-隐藏
        /// </summary>
        public string is_show_total_promote_amt { get; set; }


        /// <summary>
        /// Display mode for the total quantity, kept as text the server formats.
        /// </summary>
        public string Total_qty_mode { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public string Trade_date { get; set; }

        /// <summary>
        /// 商品中共几页
        /// </summary>
        public string Page_count { get; set; }

        /// <summary>
        /// 商品中当前页数
        /// </summary>
        public string Page_current { get; set; }


        /// <summary>
        /// Row to scroll the cart list to, used with the two paging fields above.
        /// </summary>
        public string Row_current { get; set; }
        /// <summary>
        /// The previous order's summary. It is null when the server sends none, so check it before
        /// reading.
        /// </summary>
        public PreviousInfo Previous_info { get; set; }
        /// <summary>
        /// The previous amount and its display mode go together, like the quantity fields.
        /// </summary>
        public string Previous_amt { get; set; }
        public string Previous_amt_mode { get; set; }

        /// <summary>
        /// 挂单数量
        /// </summary>
        public string Hang_Count { get; set; }

        /// <summary>
        /// 在本界面被替换成 '3件'了
        /// </summary>
        public string Itemlist { get; set; }

        /// <summary>
        /// 商品列表
        /// </summary>
        public List<OrderCartListModel> List { get; set; }
        /// <summary>
        /// Sale direction for this cart, passed through as text.
        /// </summary>
        public string sale_way { get; set; }

        public string title { get; set; }

        public string sub_title { get; set; }

        /// <summary>
        /// Attached member. It is null when no member is linked to the order.
        /// </summary>
        public QueryVipMDetailModel vip { get; set; }

        /// <summary>
        /// 订单状态，init-初始化，edit-编辑（第二页返回），cancel-取消
        /// </summary>
        public string OrderState { get; set; }

        /// <summary>
        /// 预置码是否需要刷新，0不需要，1需要
        /// </summary>
        public string Is_Preset_Item_Refresh { get;set; }
        /// <summary>
        /// Preset item flag and the total weight, both kept as strings.
        /// </summary>
        public string Has_Preset_Item { get; set; }
        public string Total_Weight { get; set; }


        /// <summary>
        /// Content for the customer-facing display, sent with each cart response.
        /// </summary>
        public DaulScreenModel dual_screen { get; set; }

        /// <summary>
        /// 商品列表每行字段数
        /// </summary>
        public string item_rows { get; set; }

        /// <summary>
        /// 挂单是否验密退出pos 1-是
        /// </summary>
        public string hang_can_exit_pos { get; set; }

        /// <summary>
        /// 前台收银是否选择导购 1-可以，2-需要
        /// </summary>
        public string pos_must_input_saleman { get; set; }
    }
    /// <summary>
    /// Summary of the last completed order, shown at the start of a new one.
    /// </summary>
    public class PreviousInfo
    {
        /// <summary>
        /// 前单件数
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 前单金额+文字
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 订单实收金额
        /// </summary>
        public string dibs_amt { get; set; }

        /// <summary>
        /// 注：已取消,无视sum_amt,total_qty,total_amt,dibs_amt。
        /// </summary>
        public string sale_way { get; set; }
    }
    /// <summary>
    /// Lowercase paged cart view. It mirrors the paging and totals in CartDataModel.
    /// </summary>
    public class CartInfoDataModel
    {
        public List<OrderCartListModel> list { get; set; }

        /// <summary>
        /// 商品中共几页
        /// </summary>
        public string page_count { get; set; }

        /// <summary>
        /// 商品中当前页数
        /// </summary>
        public string page_current { get; set; }

        /// <summary>
        /// 滚动到的行数
        /// </summary>
        public string row_current { get; set; }

        /// <summary>
        /// Subtitle text shown above the list.
        /// </summary>
        public string sub_title { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public string total_amount { get; set; }

        /// <summary>
        /// 此merchandise
        /// </summary>
        public string total_promote_amt { get; set; }

        /// <summary>
        /// 总商品数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// Display mode for the total quantity, kept as text.
        /// </summary>
        public string total_qty_mode { get; set; }
    }
    /// <summary>
    /// Authorisation name and type, returned when the cash drawer is opened.
    /// </summary>
    public class CashboxDataModel
    {
        public string auth_name { get; set; }
        public string auth_type { get; set; }
    }
    /// <summary>
    /// Carries no members, so nothing is kept on deserialization.
    /// </summary>
    public class CashsDataModel { }
    /// <summary>
    /// Wraps the member read after an IC card change. Vip may be null.
    /// </summary>
    public class ChangeICCardDataModel
    {
        public QueryVipMDetailModel Vip { get; set; }
    }
    /// <summary>
    /// Member details read from an IC card, with every amount kept as text.
    /// </summary>
    public class ICCardVipModel
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// 会员分类编号
        /// </summary>
        public string category_no { get; set; }

        /// <summary>
        /// 会员分类名称
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// 会员电话
        /// </summary>
        public string telephone { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 卡内物理号
        /// </summary>
        public string card_number { get; set; }

        /// <summary>
        /// 会员总积分
        /// </summary>
        public string integral { get; set; }

        /// <summary>
        /// 会员本次积分
        /// </summary>
        public string integral_add { get; set; }

        /// <summary>
        /// 充值余额
        /// </summary>
        public string recharge_balance { get; set; }

        /// <summary>
        /// 赠送余额
        /// </summary>
        public string gift_balance { get; set; }

        /// <summary>
        /// 可用线上优惠券张数
        /// </summary>
        public string coupon_num { get; set; }

        /// <summary>
        /// 优惠文本描述
        /// </summary>
        public string preferential { get; set; }
    }
}
