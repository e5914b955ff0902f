/*
 * Carries a token, a message type and subtype, and the content as strings, with nothing set or
 * checked here.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 消息保存的实体
    /// </summary>

    public class MessageSaveModel
    {
        public string token { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string msg_type { get; set; }
        public string msg_sub_type { get; set; }
        public string content { get; set; }
    }
}
