using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// One page of takeaway orders; the page numbers are strings and must be parsed before paging
    /// arithmetic.
    /// </summary>
    public class TakeOrderListDataModel
    {
        /// <summary>
        /// 订单列表
        /// </summary>
        public List<TakeOrderModel> list { get; set; }
        /// <summary>
        /// 当前页
        /// </summary>
        public string cur_page { get; set; }
        /// <summary>
        /// 总页数
        /// </summary>
        public string total_page { get; set; }
    }
    /// <summary>
    /// One takeaway order as listed; status holds the value and status_name the text to display, so
    /// logic should test status.
    /// </summary>
    public class TakeOrderModel
    {
        /// <summary>
        /// 订单平台
        /// </summary>
        public string takeout_platform_id { get; set; }
        /// <summary>
        /// 预计送达时长
        /// </summary>
        public string estimated_time { get; set; }
        /// <summary>
        /// 状态值
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public string status_name { get; set; }
        /// <summary>
        /// 配送状态
        /// </summary>
        public string status_ext_info { get; set; }
        /// <summary>
        /// 收货人
        /// </summary>
        public string receiver_name { get; set; }
        /// <summary>
        /// 收货人电话
        /// </summary>
        public string receiver_phone { get; set; }
        /// <summary>
        /// 收货人地址
        /// </summary>
        public string receiver_address { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 配送方式
        /// </summary>
        public string delivery_name { get; set; }
        /// <summary>
        /// 配送电话
        /// </summary>
        public string delivery_phone { get; set; }
        /// <summary>
        /// 商品件数
        /// </summary>
        public string goods_total_count { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 打印状态
        /// </summary>
        public string is_print { get; set; }
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public string pay_total_money { get; set; }
        /// <summary>
        /// 订单索引
        /// </summary>
        public string order_index { get; set; }
        /// <summary>
        /// 订单类型
        /// </summary>
        public string order_type { get; set; }
        /// <summary>
        /// 配送方式
        /// </summary>
        public string delivery_type_name { get; set; }
        /// <summary>
        /// 是否部分退款
        /// </summary>
        public string is_part_refund { get; set; }
        /// <summary>
        /// 退款类型 
        /// </summary>
        public string refund_type { get; set; }
        /// <summary>
        /// 展示订单号
        /// </summary>
        public string show_order_id { get; set; }
        /// <summary>
        /// 是否预约单
        /// </summary>
        public string order_timely { get; set; }
        /// <summary>
        /// 商品总价
        /// </summary>
        public string item_total_money { get; set; }
        /// <summary>
        /// 打印次数
        /// </summary>
        public string print_number { get; set; }
        /// <summary>
        /// 退款单号
        /// </summary>
        public string refund_no { get; set; }
        /// <summary>
        /// 自取订单状态
        /// </summary>
        public string pick_up_state { get; set; }
    }
}
