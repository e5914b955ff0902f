using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Reply for looking up an order to refund. ok, message and title carry the outcome; title is
    /// meant for the heading of a failure prompt when ok reports failure.
    /// </summary>
    public class RefundDataModel
    {
        /// <summary>
        /// 支持退货的订单中增加 ‘可退货天数’ 字段作为提示 2016-11-01 add
        /// 退原单信息 (new model refundInfoModel )
        /// </summary>
        public RefundInfoModel return_info { get; set; }
        
        /// <summary>
        /// 订单列表信息 (new model  orderinfoModel)
        /// </summary>
        public RefundOrderInfoModel order_info { get; set; }
 
        /// <summary>
        /// 订单明细信息  （new model orderBillModel）
        /// </summary>
        public RefundOrderBillModel order_bill { get; set; }
        
        /// <summary>
        /// Same type that RefundDetailDataModel uses for its order_detail_info, so both replies
        /// share one shape for refunded details.
        /// </summary>
        public RefundDetailInfoModel order_detail_info {get;set;}
        //以下是根据授权状态参数判断 展示调用 授权信息 
        public string auth_name {get;set;}
        /// <summary>
        /// auth_name and auth_type are filled according to the authorisation state; either may be
        /// absent when no authorisation applies.
        /// </summary>
        public string auth_type {get;set;}

        /// <summary>
        /// message, ok and title follow the same pattern as in RefundDetailDataModel and
        /// SetPosDataModel.
        /// </summary>
        public string message { get; set; }
        
        /// <summary>
        /// ok is a string, not a bool, so callers compare its text rather than relying on a JSON
        /// boolean.
        /// </summary>
        public string ok { get; set; }

        /// <summary>
        /// 当值为 ok 失败时可提供一个 提示的标题
        /// </summary>
        public string title { get; set; }

    }
    /// <summary>
    /// 追加退货数据
    /// </summary>
    public class RefundDetailDataModel
    {
        /// <summary>
        /// Reply for adding lines to a refund. It carries the refund detail plus the current-refund
        /// detail alongside the reason options.
        /// </summary>
        public RefundDetailInfoModel order_detail_info { get; set; }
        /// <summary>
        /// Lowercase property-style casing is kept so Newtonsoft.Json matches the JSON keys without
        /// attributes.
        /// </summary>
        public RefundDetailCurrModel order_curr_detail {get;set;}
        /// <summary>
        /// 退货原因配置
        /// </summary>
        public List<RefundDetailReasonsModel> reasons { get; set; }

        /// <summary>
        /// Rows 从订单的 details 中开始寻找的匹配行数
        /// </summary>
        public string first_match_index { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 成功是否
        /// </summary>
        public string ok { get; set; }

        /// <summary>
        /// 当值为 ok 失败时可提供一个 提示的标题
        /// </summary>
        public string title { get; set; }

    }

    /// <summary>
    /// Refund detail for one order: what has been returned so far (details) and what this refund
    /// adds (curr_details).
    /// </summary>
    public class RefundDetailInfoModel
    {
        /// <summary>
        /// 订单号。 只要rest接口可以查到相关订单信息，不分门店或门店类型
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 退货状态   'sale', '销售订单审核状态:0--销售，1--已退货，2--已换货，3--认领'
        /// </summary>
        public string return_status { get; set; }

        /// <summary>
        /// 已退金额
        /// </summary>
        public string return_total_amt { get; set; }

       
        /// <summary>
        /// 前段的窗口行数
        /// </summary>
        public string first_match_index { get; set; }

        /// <summary>
        /// 第一次匹配的商品id,如果有匹配的商品就返回一个，没有就返回空
        /// </summary>
        public string first_match_line_id { get; set; }

        /// <summary>
        /// 已退货商品原始总金额
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 已退货总数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 已退货详情
        /// </summary>
        public List<RefundDetailsModel> details { get; set; }

        /// <summary>
        /// 本次退货明细
        /// </summary>
        public List<RefundCurrDetailsModel> curr_details { get; set; }


    }

    /// <summary>
    /// One selectable refund reason. is_disabled and is_default are "1" or "0" strings.
    /// </summary>
    public class RefundDetailReasonsModel
    {
         /// <summary>
        /// 名称:赠送、退款
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// id名称
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否禁用 1--是，0--否
        /// </summary>
        public string is_disabled { get; set; }

        /// <summary>
        /// 是否默认 1--是，0--否
        /// </summary>
        public string is_default { get; set; }
    }

    /// <summary>
    /// One already-refunded line. The org_* fields are the original sale figures and qty/amt are
    /// this refund; qty_flag decides whether qty may exceed org_qty.
    /// </summary>
    public class RefundDetailsModel
    {
        /// <summary>
        /// 订单id
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 退货订单的行id
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 原价数量
        /// </summary>
        public string org_qty { get; set; }

        /// <summary>
        /// 原价售价
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 原价金额
        /// </summary>
        public string org_amt { get; set; }

        /// <summary>
        /// 本次退货数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 此商品的售价
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 本次退货金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 赠送退款   gift\repay
        /// </summary>
        public string reason { get; set; }

        /// <summary>
        /// 是否匹配
        /// </summary>
        public string is_match { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 原价单价
        /// </summary>
        public string org_spec_price { get; set; }

        /// <summary>
        /// 开始索引 列表的开始索引和的设置列表的开始索引
        /// </summary>
        public string first_match_index { get; set; }

        /// <summary>
        /// 是否选中 1选中，0 未选中
        /// </summary>
        public string is_select { get; set; }

        /// <summary>
        /// 是否可以增加
        /// </summary>
        public string can_add { get; set; }

        /// <summary>
        /// 是否可以减少
        /// </summary>
        public string can_reduce { get; set; }

        /// <summary>
        /// 是否允许退货数量大于原本销售的数量  "['allow_over_qty'|'forbid_over_qty'|'].contains()"
        /// allow_over_qty  允许大于
        /// forbid_over_qty 不允许大于
        /// </summary>
        public string qty_flag { get; set; }

        /// <summary>
        /// 退货数量 默认是订单数量
        /// </summary>
        public string is_default_max_qty { get; set; }
    }

    /// <summary>
    /// Refund policy for an order. An empty return_days_max means no day limit, so do not parse it
    /// as zero.
    /// </summary>
    public class RefundInfoModel
    {
        /// <summary>
        /// 退货模式 0--退本店，1--退全部
        /// </summary>
        public string return_mode { get; set; }

        /// <summary>
        /// 最大退货天数 空--不限制
        /// </summary>
        public string return_days_max { get; set; }

        /// <summary>
        /// 最大退货天数提示
        /// </summary>
        public string return_days_max_info { get; set; }
        

    }

    /// <summary>
    /// One row in the list of orders available for refund.
    /// </summary>
    public class RefundListOrderModel
    {
        
        /// <summary>
        /// Carries no doc comment; line_id is used here as in the other list rows.
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 创建时间，单据生成时间，支持格式化返回时间。(如：2014-07-11 14:27)
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 交易时间 ，单据的交易时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 会员号 ，当消费是会员产生的
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 会员手机号 ，当消费是会员产生的
        /// </summary>
        public string vip_phone { get; set; }

         /// <summary>
        /// 退货状态 (标明订单是否退款)
        /// </summary>
        public string return_status { get; set; }
    }

    /// <summary>
    /// Full bill of the original order shown when refunding, including its lines and the payments
    /// made.
    /// </summary>
    public class RefundOrderBillModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string oper_no { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string oper_name { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string company_name { get; set; }

        /// <summary>
        /// 远程订单号
        /// </summary>
        public string pay_remote_order { get; set; }

        /// <summary>
        /// POS号
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 订单创建时间
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 减免支付
        /// </summary>
        public string reduce_cash_amt { get; set; }

        /// <summary>
        /// 等待支付金额
        /// </summary>
        public string wait_amt { get; set; }

        /// <summary>
        /// 已经支付金额
        /// </summary>
        public string paid_amt { get; set; }

        /// <summary>
        /// 开始匹配索引 列表的开始索引和的设置列表的开始索引
        /// </summary>
        public string first_match_index { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<RefundOrderBillDetallsModel> details { get; set; }
        /// <summary>
        /// The payments on the original order, matched by order_id and line_id.
        /// </summary>
        public List<RefundOrderBillPaysModel> pays{get;set;}
    }

    /// <summary>
    /// One payment on the original order.
    /// </summary>
    public class RefundOrderBillPaysModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 行id
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 支付编码
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 支付名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string pay_amt { get; set; }
    }

    /// <summary>
    /// One line of an order's refund detail, with the original quantities and whether the line
    /// matched.
    /// </summary>
    public class RefundOrderDetaillInfoDetailsModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 行id
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 详细名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 退货原数量
        /// </summary>
        public string org_qty { get; set; }

        /// <summary>
        /// 退货原总价
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 原价总金额
        /// </summary>
        public string org_amt { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 是否匹配
        /// </summary>
        public string is_match { get; set; }
    }

    /// <summary>
    /// Refund state of one order. return_status takes the values listed for sale orders: 0 sold, 1
    /// returned, 2 exchanged, 3 claimed.
    /// </summary>
    public class RefundOrderDetaillInfoModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 退货状态
        /// sale,'销售订单审核状态:0--销售，1--已退货，2--已换货，3--认领'
        /// </summary>
        public string return_status { get; set; }

        /// <summary>
        /// 已退金额
        /// </summary>
        public string return_total_amt { get; set; }

        /// <summary>
        /// 详情
        /// </summary>
        public List<RefundOrderDetaillInfoDetailsModel> details { get; set; }

        /// <summary>
        /// 本次退货明细列表
        /// </summary>
        public List<ReturnDetailCurrDetails> curr_details { get; set; }

        /// <summary>
        /// 退货商品原始总金额。只有销售退货、重新扫描、退货原单销售支持此参数
        /// </summary>
        public string total_amt { get; set; }


    }

    /// <summary>
    /// A page of refundable orders; total_count is the overall count, not the length of orders.
    /// </summary>
    public class RefundOrderInfoModel
    {
        /// <summary>
        /// 总数
        /// </summary>
        public string total_count { get; set; }

        /// <summary>
        /// 订单列表
        /// </summary>
        public List<RefundListOrderModel> orders { get; set; }
    }



    
    /// <summary>
    /// Refund payment bill. Note that wait_amt holds the amount already refunded here, not an
    /// amount still due.
    /// </summary>
    public class RefundPayBillModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 等待支付金额(退货这里写的是已退金额)
        /// </summary>
        public string wait_amt { get; set; }

        /// <summary>
        /// 已经支付金额
        /// </summary>
        public string paid_amt { get; set; }

        /// <summary>
        /// Payments refunded through each payment method.
        /// </summary>
        public List<RefundPayBillPayModel> pays { get; set; }

        /// <summary>
        /// Lines on the refund bill.
        /// </summary>
        public List<RefundPayBillDetailModel> details { get; set; }

        /// <summary>
        /// Member change caused by the refund.
        /// </summary>
        public RefundPayBillVipModel vip { get; set; }


    }

    /// <summary>
    /// One refund payment line.
    /// </summary>
    public class RefundPayBillPayModel
    {
        /// <summary>
        /// Carries no doc comment; row, pay_name and pay_amt are strings as received.
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// Payment method name shown on the bill.
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// Amount kept as a string; parse it before any arithmetic.
        /// </summary>
        public string pay_amt { get; set; }

        /// <summary>
        /// 支付方式来源 app,mpos,gift,integral,first_recharge...
        /// </summary>
        public string pay_src { get; set; }

        /// <summary>
        /// 远程订单号
        /// </summary>
        public string pay_order { get; set; }

        /// <summary>
        /// app支付返回订单信息
        /// </summary>
        public string pay_balance { get; set; }

        /// <summary>
        /// 支付动态信息
        /// </summary>
        public string pay_ext_info { get; set; }

        /// <summary>
        /// 是否本次退货保留余额  add 2018-12-28 16:20已弃用
        /// </summary>
        public string is_dibs { get; set; }
    }

    /// <summary>
    /// Member name and the balance and points change from the refund.
    /// </summary>
    public class RefundPayBillVipModel
    {
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 会员变动金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 会员变动积分
        /// </summary>
        public string integral { get; set; }
    }

    /// <summary>
    /// One payment in the current refund.
    /// </summary>
    public class RefundPayCurrPay
    {
        /// <summary>
        /// 行
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 支付编码
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string pay_amt { get; set; }
    }



    /// <summary>
    /// Reply for a refund payment. When is_refund_default_pay is "1", money may only go back
    /// through the default payment method.
    /// </summary>
    public class RefundPayDataModel
    {
        /// <summary>
        ///1表示可以退回默认支付方式 不能退回其他支付方式
        /// tip:退款页面用到
        /// </summary>
        public string is_refund_default_pay { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 等待支付金额
        /// </summary>
        public string wait_amt { get; set; }

        /// <summary>
        /// 已经支付金额
        /// </summary>
        public string paid_amt { get; set; }

        /// <summary>
        /// 已保留余额
        /// </summary>
        public string dibs_amt { get; set; }

        /// <summary>
        /// 会员信息
        /// </summary>
        public PayRechargeVipModel vip { get; set; }

        /// <summary>
        /// 成功支付列表 '商品'
        /// </summary>
        public List<RefundPayBillDetailModel> item { get; set; }

        /// <summary>
        /// 当前支付的支付方式列表 '支付'
        /// </summary>
        public List<RefundPayBillPayModel> list { get; set; }

        /// <summary>
        /// brh_no, brh_name, company_name and mac_no identify the store and terminal for the
        /// receipt.
        /// </summary>
        public string brh_no { get; set; }

        /// <summary>
        /// Store name printed with the receipt.
        /// </summary>
        public string brh_name { get; set; }

        /// <summary>
        /// Company name printed with the receipt.
        /// </summary>
        public string company_name { get; set; }

        /// <summary>
        /// Terminal number printed with the receipt.
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string oper_no { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string oper_name { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// scan, pos
        /// </summary>
        public string scene { get; set; }

        /// <summary>
        /// 购物是否结束
        /// </summary>
        public string finished { get; set; }

        /// <summary>
        /// 商品总数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 支付方式列表 已经支付过的
        /// </summary>
        public List<PayWayModel> pay_ways { get; set; }

        /// <summary>
        /// 退款的所有明细列表
        /// </summary>
        public RefundPayPayWayInfoModel pay_way_info { get; set; }

        /// <summary>
        /// 退款的金额
        /// </summary>
        public string curr_amt { get; set; }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public string open_cash_box { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 会员积分
        /// </summary>
        public string sum_point { get; set; }

        /// <summary>
        /// 当前会员积分
        /// </summary>
        public string current_integral { get; set; }

        /// <summary>
        /// Receipt layout settings, of the type the reprint and settlement replies also use.
        /// </summary>
        public BillSettingModel Bill_setting { get; set; }

        /// <summary>
        /// Whether receipt lines wrap.
        /// </summary>
        public string is_wrap { get; set; }

        /// <summary>
        /// 退款的金额
        /// </summary>
        public string amount { get; set; } 

        /// <summary>
        /// Heading for a prompt in this reply.
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// Remote order number from the payment channel.
        /// </summary>
        public string pay_remote_order { get; set; }

        /// <summary>
        /// prints, union_pay_print and business_print are object so Newtonsoft.Json keeps any JSON
        /// shape; callers must inspect the type before use.
        /// </summary>
        public object prints { get; set; }

        /// <summary>
        /// Line id of the refund record.
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// Print content for the card-payment receipt, of any JSON shape.
        /// </summary>
        public object union_pay_print { get; set; }

        /// <summary>
        /// Print content for the business receipt, of any JSON shape.
        /// </summary>
        public object business_print { get; set; }

        /// <summary>
        /// Flow number of the refund transaction.
        /// </summary>
        public string flow_no { get; set; }


    }

    /// <summary>
    /// One payment method. It can nest other methods in child_pay, for example the payments a
    /// member may use.
    /// </summary>
    public class PayWayModel
    {
        /// <summary>
        /// 支付编码
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 支付名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 是否是会员支付
        /// </summary>
        public string is_vip { get; set; }

        /// <summary>
        /// 会员密码类型
        /// </summary>
        public string vip_pay_mode { get; set; }

        /// <summary>
        /// 会员密码
        /// </summary>
        public string vip_pay_pwd { get; set; }

        /// <summary>
        /// 是否定制支付
        /// </summary>
        public string is_customize { get; set; }

        /// <summary>
        /// 快捷键
        /// </summary>
        public string quick_key { get; set; }

        /// <summary>
        /// 是否为优惠券
        /// </summary>
        public string is_coupon { get; set; }

        /// <summary>
        /// 是否为优惠券管理支付
        /// </summary>
        public string is_coupon_manage { get; set; }
        
        /// <summary>
        /// 可使用的支付（会员支付）
        /// </summary>
        public List<PayWayModel> child_pay { get; set; }
    }

    /// <summary>
    /// Minimal payment method: vip flag, code and name.
    /// </summary>
    public class RefundPayInfoPayWayModel
    {
        /// <summary>
        /// Whether this is a member payment.
        /// </summary>
        public string is_vip { get; set; }

        /// <summary>
        /// Payment method code.
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// Payment method name.
        /// </summary>
        public string pay_name { get; set; }
    }

    /// <summary>
    /// Totals for a refund, linking the original receipt number to the new refund order number.
    /// </summary>
    public class RefundPayPayWayInfoModel
    {
        /// <summary>
        /// 退货订单所有支付总金额
        /// </summary>
        public string org_pay_amt { get; set; }

        /// <summary>
        /// Carries no doc comment; whether the refund payment has been made.
        /// </summary>
        public string is_pay { get; set; }

        /// <summary>
        /// 退货订单号(原小票号)
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 退货产生的新的退款订单号
        /// </summary>
        public string return_order_id { get; set; }

    }
}
