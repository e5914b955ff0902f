/*
 * Carries token, operate and code, plus org_code and sub_code, as settable strings with no
 * defaults or validation.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    ///操作
    /// </summary>

    public class OperateModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string code { get; set; }
        public string org_code { get; set; }
        /// <summary>
        /// 操作员工号
        /// </summary>
        public string sub_code { get; set; }
    }
}
