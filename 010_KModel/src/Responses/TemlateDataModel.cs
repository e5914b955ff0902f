using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// Template listing entry; no and id are separate identifiers and are not interchangeable.
    /// </summary>
    public class TemlateDataModel
    {
        /// <summary>
        /// 打印模板名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 打印模板标识
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 打印模板id
        /// </summary>
        public string id { get; set; }
    }
}
