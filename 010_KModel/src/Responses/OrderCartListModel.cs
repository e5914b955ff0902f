using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单购物车列表数据模型
    /// </summary>
    public class OrderCartListModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string Row { set; get; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string Code { set; get; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 单价
        /// </summary>
        public string Price { set; get; }
        /// <summary>
        /// 原始单价
        /// </summary>
        public string Org_price { set; get; }
        /// <summary>
        /// 金额
        /// </summary>
        public string Amt { set; get; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { set; get; }
        /// <summary>
        /// 数量
        /// </summary>
        public string Qty { set; get; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string Promote_amt { set; get; }
        /// <summary>
        /// 营业员
        /// </summary>
        public string Sales_name { set; get; }
        /// <summary>
        /// 控制最低售价
        /// </summary>
        public string Control_price { set; get; }
        /// <summary>
        /// 控制最低数量
        /// </summary>
        public string Control_qty { set; get; }
        /// <summary>
        /// 控制最低折扣
        /// </summary>
        public string Control_discount { set; get; }
        /// <summary>
        /// 操作标识说明
        /// </summary>
        public string Operate_flag { set; get; }
        /// <summary>
        /// 营业员编号
        /// </summary>
        public string Sales_no { set; get; }
        /// <summary>
        /// 行ID
        /// </summary>
        public string line_id { set; get; }
        /// <summary>
        /// 原始条码
        /// </summary>
        public string org_code { set; get; }
        /// <summary>
        /// 客显单价
        /// </summary>
        public string customer_display_price { set; get; }
        /// <summary>
        /// 客显单位
        /// </summary>
        public string customer_display_unit { set; get; }
        /// <summary>
        /// 原始客显单价
        /// </summary>
        public string customer_display_org_price { set; get; }
        /// <summary>
        /// 禁止参与活动标志
        /// </summary>
        public string key { set; get; }
        /// <summary>
        /// 是否进行动画播放 0/1
        /// </summary>
        public string animation_price { set; get; }
    }
}
