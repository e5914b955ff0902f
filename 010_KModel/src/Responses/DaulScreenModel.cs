using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Full content for the customer display on each cart update. Any section may be null.
    /// </summary>
    public class DaulScreenModel
    {
        /// <summary>
        /// Sleep flag for the display.
        /// </summary>
        public string sleep { get; set; }
        /// <summary>
        /// Display heading.
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// Member section, amount section and payment lines.
        /// </summary>
        public ScreenVIPInfo vip { get; set; }
        public ScreenAmountInfo amount { get; set; }
        public List<ScreenPayInfo> pay { get; set; }
        /// <summary>
        /// Goods shown on the display.
        /// </summary>
        public ScreenGoodsInfo goods { get; set; }
        /// <summary>
        /// Online image addresses, with local copies in images_local.
        /// </summary>
        public List<string> images { get; set; }
        public List<string> images_local { get; set; }
        /// <summary>
        /// 小程序信息
        /// </summary>
        public ScreenMiniproInfo mini_pro { get; set; }
    }
    /// <summary>
    /// 会员信息
    /// </summary>
    public class ScreenVIPInfo
    {
        /// <summary>
        /// 会员code
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 本次订单获得积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 当前的余额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 会员标签
        /// </summary>
        public string tags { get; set; }
    }
    /// <summary>
    /// 统计信息
    /// </summary>
    public class ScreenAmountInfo
    {
        /// <summary>
        /// 商品原价金额
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// 优惠后
        /// </summary>
        public string prom_amt { get; set; }
        /// <summary>
        /// 待付款
        /// </summary>
        public string wait_amt { get; set; }
        /// <summary>
        /// 待付款文字描述
        /// </summary>
        public string wait_amount_des { get; set; }
    }
    /// <summary>
    /// 支付信息
    /// </summary>
    public class ScreenPayInfo
    {
        /// <summary>
        /// 支付方式
        /// </summary>
        public string pay_type { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public string amt { get; set; }
    }
    /// <summary>
    /// 商品信息
    /// </summary>
    public class ScreenGoodsInfo
    {
        /// <summary>
        /// 商品数量
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<GoodsDetail> list { get; set; }
        /// <summary>
        /// 当前行数
        /// </summary>
        public string row_index { get; set; }
    }
    /// <summary>
    /// 图片
    /// </summary>
    public class ScreenImagesInfo
    {
        /// <summary>
        /// 展示时长
        /// </summary>
        public string duration { get; set; }
        /// <summary>
        /// Address of the image shown for the duration above.
        /// </summary>
        public string image { get; set; }
    }
    /// <summary>
    /// 小程序
    /// </summary>
    public class ScreenMiniproInfo
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 子标题
        /// </summary>
        public string sub_title { get; set; }
        /// <summary>
        /// 图片线上地址
        /// </summary>
        public string image { get; set; }
        /// <summary>
        /// 图片本地资源地址
        /// </summary>
        public string image_local { get; set; }
    }
    /// <summary>
    /// One goods line on the display. Amounts stay as server-formatted text.
    /// </summary>
    public class GoodsDetail
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 商品原价
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
    }
}
