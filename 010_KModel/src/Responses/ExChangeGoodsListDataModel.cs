using System.Collections.Generic;

namespace K.Model.Responses
{
   /// <summary>
   /// Exchangeable goods. The list may be null.
   /// </summary>
   public class ExChangeGoodsListDataModel
    {
        public List<ExChangeGoodsListInfoModel> list { get; set; }
    }

    /// <summary>
    /// One exchangeable goods row. Check sale_status before allowing an exchange.
    /// </summary>
    public class ExChangeGoodsListInfoModel
    {
        /// <summary>
        /// Row number as text.
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 内部编码
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 领取码
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public string item_cls_no { get; set; }

        /// <summary>
        /// Name of the goods class.
        /// </summary>
        public string item_cls_name { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string item_spec { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 商品价格
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 兑换状态，1可兑换，0不可兑换
        /// </summary>
        public string sale_status { get; set; }

        /// <summary>
        /// 兑换异常信息
        /// </summary>
        public string sale_msg { get; set; }
    }

    /// <summary>
    /// Carries no members, so nothing is kept on deserialization.
    /// </summary>
    public class ExChangeGoodsQueryDataModel
    {
    }
}
