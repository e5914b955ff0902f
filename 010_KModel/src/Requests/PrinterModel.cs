using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 打印机实体类
    /// </summary>
    public class PrinterModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }

        /// <summary>
        /// 打印机纸张类型 80/58
        /// </summary>
        public string paper_width { get; set; }
        /// <summary>
        /// Receipt print flags, kept as strings.
        /// </summary>
        public string is_print_line_id { get; set; }
        public string is_print_code { get; set; }
        public string is_print_item_no { get; set; }
        public string is_name_comb_print { get; set; }
        public string is_print_org_price { get; set; }
        public string is_print_discount { get; set; }
        public string is_print_row_discount { get; set; }
        /// <summary>
        /// null_row_count sets how many blank rows are printed; print_count sets how many copies.
        /// </summary>
        public string null_row_count { get; set; }

        public string print_count { get; set; }

        /// <summary>
        /// Preview mode shows the receipt without printing it.
        /// </summary>
        public string is_preview { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 需要打印的图片地址
        /// </summary>
        public string image_url { get; set; }
        /// <summary>
        /// 图片位置
        /// </summary>
        public string image_position { get; set; }

        /// <summary>
        /// 是否打印商品单号
        /// </summary>
        public string is_print_order_no { get; set; }

        /// <summary>
        /// 是否打印门店名称
        /// </summary>
        public string is_print_branch_name { get; set; }
        /// <summary>
        /// 是否打印单位
        /// </summary>
        public string is_print_unit { get; set; }
        /// <summary>
        /// 模板ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 种类
        /// </summary>
        public string kind { get; set; }
        /// <summary>
        /// 是否打印系统编码
        /// </summary>
        public string is_print_sale_no { get; set; }
        /// <summary>
        /// 是否价格数量合并
        /// </summary>
        public string is_price_qty_comb_print { get; set; }
        /// <summary>
        /// 打印零售价
        /// </summary>
        public string is_print_zero { get; set; }
        /// <summary>
        /// 打印门店名称
        /// </summary>
        public string is_title_print_branch_name { get; set; }
        /// <summary>
        /// 是否自定义页头页脚
        /// </summary>
        public string is_custom_ticket_header_footer { get; set; }
        /// <summary>
        /// 页眉页脚信息
        /// </summary>
        public string header_footer_info { get; set; }
    }
}
