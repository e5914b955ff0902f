using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 设置热键
    /// </summary>
    public class HotKeyRequestModel:BaseRequestModel
    {
        /// <summary>
        /// no identifies the hotkey entry to set.
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 格式 例如：shift+c
        /// </summary>
        public string Setting { get; set; }
        /// <summary>
        /// 如果是special热键app_name  :  special ， key : "NumberLock"
        /// </summary>
        public string name { get; set; }
    }
}
