using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 科脉海豚算法 商品列表
    /// </summary>
    public class Wm_Productlist
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<Wm_Product> productList { get; set; }
    }
    /// <summary>
    /// 科脉海豚算法 商品列表
    /// </summary>
    public class Wm_Product
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string productNumber { get; set; }

        /// <summary>
        /// Matched picture address for the product; it may be absent from the JSON, leaving it
        /// null.
        /// </summary>
        public string matchProductUrl { get; set; }
    }

}
