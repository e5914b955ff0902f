/*
 * Internal reply shape that holds a status string and a file name, read from the status and
 * filename keys.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    class BaiLunSiExportDto
    {
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }
    }
}
