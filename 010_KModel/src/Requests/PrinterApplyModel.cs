using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 打印机实体类
    /// </summary>

    public class PrinterApplyModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 模板ID
        /// </summary>
        public string id { get; set; }
    }
}
