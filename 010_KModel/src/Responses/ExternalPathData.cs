/*
 * Maps the JSON key file_path onto the FilePath property through Newtonsoft's JsonProperty
 * attribute.
 */
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class ExternalPathData
    {
        /// <summary>
        /// 12.3.10	pos后台设置-编辑：file_path返回数组---文件路径列表
        /// </summary>
         [JsonProperty("file_path")]
        public string FilePath { get; set; }
    }
}
