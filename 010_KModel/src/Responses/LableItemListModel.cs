using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// Label item row; property names are matched by Newtonsoft case-insensitively against the
    /// reply keys.
    /// </summary>
    public class LableItemListModel
    {
        /// <summary>
        /// 1.	Cls_No 类别编号
        /// </summary>
        public string Cls_no { set; get; }
        /// <summary>
        /// 2.	Row     行号
        /// </summary>
        public string Row { set; get; }
        /// <summary>
        /// 3.	Code   商品编号
        /// </summary>
        public string Code { set; get; }
        /// <summary>
        /// 4.	Short_Code   助记码
        /// </summary>
        public string Short_Code { set; get; }

        /// <summary>
        /// 5.	Name    商品名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 6.	Unit   单位
        /// </summary>
        public string Unit { set; get; }

        /// <summary>
        /// 7.	Fresh_type       生鲜类型
        /// </summary>
        public string Fresh_type { set; get; }

        /// <summary>
        /// 8.	Price_type       价格类型
        /// </summary>
        public string Price_type { set; get; }

        /// <summary>
        /// 9.	Qty_Flag             数量标志
        /// </summary>
        public string Qty_Flag { set; get; }

        /// <summary>
        /// 10.	Org_Price         原始零售价
        /// </summary>
        public string Org_Price { set; get; }

        /// <summary>
        /// 11.	Sale_Price        实际零售价
        /// </summary>
        public string Sale_Price { set; get; }
       

    }
}
