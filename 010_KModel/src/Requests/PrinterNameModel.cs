/*
 * Holds token, type, kind and id strings; none is set or validated here.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 打印机的名字模型
    /// </summary>

    public class PrinterNameModel
    {
        public string token { get; set; }
        public string type { get; set; }
        public string kind { get; set; }
        public string id { get; set; }
    }
}
