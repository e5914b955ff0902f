using System.Collections.Generic;
using Newtonsoft.Json;
namespace K.Model.Responses
{
    /// <summary>
    /// Refund view for one line: curr_details holds the selected line and details the lines that
    /// can be refunded.
    /// </summary>
    public class TakeoutReturnDetailsModel
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public string return_total_amt { get; set; }
        /// <summary>
        /// 退款商品总数量
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 当前明细行的数据
        /// </summary>
        public List<TakeoutGoodsInfoModel> curr_details { get; set; }
        /// <summary>
        /// 可退列表
        /// </summary>
        public List<TakeoutGoodsDetailsInfoModel> details { get; set; }
    }
    /// <summary>
    /// 商品信息
    /// </summary>
    public class TakeoutGoodsInfoModel
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public  string name { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public  string price { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public  string qty { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public  string line_id { get; set; }
        /// <summary>
        /// 商品pos编码
        /// </summary>
        public  string code { get; set; }
        /// <summary>
        /// 商品的真实数量 * 售价 = 退款金额
        /// </summary>
        public  string total_price { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public  string item_id { get; set; }
        /// <summary>
        /// Product identifiers from the sku and third-party side, kept alongside item_id and code.
        /// </summary>
        public string sku_id { get; set; }
        public string third_product_code { get; set; }
    }
    /// <summary>
    /// 退款明细
    /// </summary>
    public class TakeoutGoodsDetailsInfoModel
    {
        /// <summary>
        /// 是否增加数量
        /// </summary>
        public string can_add { get; set; }
        /// <summary>
        /// 是否减少数量
        /// </summary>
        public string can_reduce { get; set; }
        /// <summary>
        /// 商品pos码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public  string name { get; set; }
        /// <summary>
        /// 原金额
        /// </summary>
        public  string org_amt { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public  string org_price { get; set; }
        /// <summary>
        /// 原数量
        /// </summary>
        public  string org_qty { get; set; }
        /// <summary>
        /// 规格原价
        /// </summary>
        public  string org_spec_price { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public  string qty { get; set; }
        /// <summary>
        /// 可退货数量
        /// </summary>
        public  string qty_flag { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public  string item_id { get; set; }
        /// <summary>
        /// 已退数量
        /// </summary>
        public  string refund_qty { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public  string line_id { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        public  string price { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public  string total_price { get; set; }
    }
}
