using System.IO;

namespace K.Core.Definition
{
    /// <summary>
    /// One image match for a product: Code and Name identify the item, and Url and Path locate the
    /// image.
    /// </summary>
    public class AIMatchImage
    {
        /// <summary>
        /// 唯一Key 用日期拼接可削弱图片缓存的影响
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 图片Url
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string Path { get; set; }
    }
}
