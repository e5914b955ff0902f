/*
 * Holds one product record as plain string properties for code, number, image file, piece flag,
 * price, category and names, with no logic.
 */
namespace veltaren.TelvaTo
{
    /// <summary>
    /// 商品信息
    /// </summary>
    public class SWITEMINFO
    {
        public string product_code { get; set; }
        public string product_number { get; set; }
        public string image_filename { get; set; }
        public string pcs_flag { get; set; }
        /// <summary>
        /// The price is kept as a string, so any numeric parsing is left to the caller.
        /// </summary>
        public string original_price { get; set; }
        public string category_num { get; set; }
        public string product_name { get; set; }
        public string product_abbr { get; set; }
        public string category_name { get; set; }
    }
}
