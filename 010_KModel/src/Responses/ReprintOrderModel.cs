using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// One item line on a reprinted receipt. Here promote_amt is the discount and amt the line
    /// amount.
    /// </summary>
    public class ReprintOrderItemModel
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public string promote_amt { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 收银员编号
        /// </summary>
        public string sales_no { get; set; }

        /// <summary>
        /// 收银员名称
        /// </summary>
        public string sales_name { get; set; }
    }
    /// <summary>
    /// Full order reprinted as a receipt, with items, payments, exchanged items, member points and
    /// print content.
    /// </summary>
    public class ReprintOrderModel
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
        /// 机构编号
        /// </summary>
        public string brh_no { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string brh_name { get; set; }

        /// <summary>
        /// POS机号
        /// </summary>
        public string mac_no { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 销售时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 待付金额
        /// </summary>
        public string wait_amt { get; set; }

        /// <summary>
        /// 已付金额
        /// </summary>
        public string paid_amt { get; set; }

        /// <summary>
        /// 保留余额
        /// </summary>
        public string dibs_amt { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string prom_amt { get; set; }

        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }

        /// <summary>
        /// 商品详细列表
        /// </summary>
        public List<ReprintOrderItemModel> item { get; set; }

        /// <summary>
        /// 支付详细列表
        /// </summary>
        public List<ReprintOrderPayModel> list { get; set; }

        /// <summary>
        /// 兑换
        /// </summary>
        public List<ExchangeModel> exchange_items { get; set; }

        /// <summary>
        /// 远程订单号
        /// </summary>
        public string pay_remote_order { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string company_name { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 会员积分
        /// </summary>
        public string sum_point { get; set; }

        /// <summary>
        /// 当前积分
        /// </summary>
        public string current_integral { get; set; }

        /// <summary>
        /// 当前变化积分
        /// </summary>
        public string curr_change { get; set; }

        /// <summary>
        /// 变化余额(兑换卡余额)
        /// </summary>
        public string change_balance { get; set; }

        /// <summary>
        /// Receipt layout settings used when printing.
        /// </summary>
        public BillSettingModel Bill_setting { get; set; }

        /// <summary>
        /// 是否换行
        /// </summary>
        public string is_wrap { get; set; }

        /// <summary>
        /// 补录小票打印内容，其打印模式需要是1（服务端模式）
        /// </summary>
        public object prints { get; set; }

        /// <summary>
        /// 后瞄打印内容
        /// </summary>
        public List<CookPrint> cook_print { get; set; }
    }

    /// <summary>
    /// One payment on a reprinted receipt. is_dibs is "1" when the balance is kept.
    /// </summary>
    public class ReprintOrderPayModel
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }
        
        /// <summary>
        /// 支付名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 支付方式 app,mpos,gift,integral,first_recharge...
        /// </summary>
        public string pay_src { get; set; }

        /// <summary>
        /// 远程订单号
        /// </summary>
        public string pay_order { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string pay_amt { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public string pay_balance { get; set; }

        /// <summary>
        /// 支付动态信息
        /// </summary>
        public string pay_ext_info { get; set; }

        /// <summary>
        /// 是否保留余额 1-是，0-否
        /// </summary>
        public string is_dibs { get; set; }
    }
}
