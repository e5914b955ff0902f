using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 全渠道外卖配送信息
    /// </summary>
    public class DeliveryOrderDetailModel
    {
        /// <summary>
        /// Wakeup外卖平台ID
        /// </summary>
        public string takeout_platform_id { get; set; }

        /// <summary>
        /// Wakeup订单序号
        /// </summary>
        public string order_index { get; set; }

        /// <summary>
        /// 预计到达时间
        /// </summary>
        public string estimated_time { get; set; }

        /// <summary>
        /// 订单状态code，1有效订单，2无效订单，3取消订单
        /// </summary>
        public string status { get; set; }


        /// <summary>
        /// 订单状态name
        /// </summary>
        public string status_name { get; set; }

        /// <summary>
        /// 订单状态扩展。shopping：购买中，placed：已下单，processing:处理中，new:新订单, ingredient：配料中，packaged：已打包，waiting：待取餐，
        /// delivering：派送中,succeed: 已完成，failed: 已拒绝
        /// 退款相关状态：withdrawing：撤回中，refunding：退款中，refunded：已退款，re-applyRefunding：重新申请退款中，
        /// refund_failed：重新申请退款失败，complaining：退款中（客诉退款中），complaint_failed：客诉驳回，在原状态中显示
        /// </summary>
        public string status_ext_info { get; set; }


        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string receiver_name { get; set; }


        /// <summary>
        /// 收件人手机号
        /// </summary>
        public string receiver_phone { get; set; }


        /// <summary>
        /// 收件人地址
        /// </summary>
        public string receiver_address { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }


        /// <summary>
        /// 配送方名称
        /// </summary>
        public string delivery_name { get; set; }


        /// <summary>
        /// 配送方电话
        /// </summary>
        public string delivery_phone { get; set; }


        /// <summary>
        /// 配送方式code，1：外卖平台自配送 2：第三方配送
        /// </summary>
        public string delivery_type { get; set; }


        /// <summary>
        /// 配送方式配送单号
        /// </summary>
        public string express_code { get; set; }


        /// <summary>
        /// 商品数量
        /// </summary>
        public string goods_total_count { get; set; }


        /// <summary>
        /// 商品总额
        /// </summary>
        public string goods_total_price { get; set; }


        /// <summary>
        /// 支付方式code，1：线上支付 2：货到付款
        /// </summary>
        public string pay_method { get; set; }


        /// <summary>
        /// 外卖平台订单号
        /// </summary>
        public string order_id { get; set; }


        /// <summary>
        /// 外卖平台订单时间
        /// </summary>
        public string order_time { get; set; }


        /// <summary>
        /// 是否打印小票1是，0否
        /// </summary>
        public string is_print { get; set; }


        /// <summary>
        /// 配送方平台ID
        /// </summary>
        public string delivery_platform_id { get; set; }


        /// <summary>
        /// 顾客实付
        /// </summary>
        public string pay_total_money { get; set; }

        /// <summary>
        /// 是否部分商品退款
        /// </summary>
        public string is_part_refund { get; set; }

        /// <summary>
        /// 取消原因
        /// </summary>
        public string cancel_reason { get; set; }

        /// <summary>
        /// 订单类型， normal: 外卖订单; instantShopping:外卖代下单
        /// </summary>
        public string order_type { get; set; }

        /// <summary>
        /// 退款类型
        /// </summary>
        public string refund_type { get; set; }

        /// <summary>
        /// 展示订单号
        /// </summary>
        public string show_order_id { get; set; }

        /// <summary>
        /// 订单详情
        /// </summary>
        public TakeoutDetailInfoModel detail_info { get; set; }

        /// <summary>
        /// 退款详情
        /// </summary>
        public TakeoutRefundInfoModel refund_info { get; set; }
    }


    /// <summary>
    /// 外卖订单详情
    /// </summary>
    public class TakeoutDetailInfoModel
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<GoodsInfoModel> goods_list { get; set; }

        /// <summary>
        /// 外卖顶部信息，关键字，如下单时间，配送员等
        /// </summary>
        public List<NameValueModel> top_list { get; set; }

        /// <summary>
        /// 外卖底部信息，关键字，如实收金额，优惠详情
        /// </summary>
        public List<NameValueModel> bottom_list { get; set; }
    }

    /// <summary>
    /// 退款详情
    /// </summary>
    public class TakeoutRefundInfoModel
    {
        /// <summary>
        /// 取消/退单原因
        /// </summary>
        public string apply_refund_reason { get; set; }


        /// <summary>
        /// 取消/退单时间
        /// </summary>
        public string apply_refund_time { get; set; }


        /// <summary>
        /// 取消/退单金额
        /// </summary>
        public string apply_refund_money { get; set; }


        /// <summary>
        /// 退货总量
        /// </summary>
        public string refund_total_count { get; set; }


        /// <summary>
        /// 退款商品列表
        /// </summary>
        public List<GoodsInfoModel> list { get; set; }
    }

    /// <summary>
    /// One takeout goods line, used both for order lines and refund lines.
    /// </summary>
    public class GoodsInfoModel
    {
        /// <summary>
        /// 商品序号
        /// </summary>
        public string goods_id { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string goods_name { get; set; }

        /// <summary>
        /// 内部编码
        /// </summary>
        public string goods_code { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string goods_count { get; set; }

        /// <summary>
        /// 商品价格
        /// </summary>
        public string goods_price { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string goods_barcode { get; set; }

        /// <summary>
        /// 商店自定义扩展信息
        /// </summary>
        public string goods_unit { get; set; }

        /// <summary>
        /// 商品状态
        /// </summary>
        public string item_state { get; set; }


        /// <summary>
        /// Only bool in this class. Missing JSON yields false, so the last line's separator is
        /// hidden by default.
        /// </summary>
        public bool lastline_vis { get; set; }
    }

    /// <summary>
    /// Label and value pair shown in the top and bottom lists. Index gives the order.
    /// </summary>
    public class NameValueModel
    {
        /// <summary>
        /// Sort key sent as text, so numeric order needs parsing.
        /// </summary>
        public string index { get; set; }
        public string name {  get; set; }
        public string value { get; set; }
    }
}
