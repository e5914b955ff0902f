/*
 * Defines the token and operate fields that the hot-key and paid query requests inherit.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 基础请求模型
    /// </summary>
    public class BaseRequestModel
    {
        public string token { get; set; }
        public string operate { get; set; }
    }
}
