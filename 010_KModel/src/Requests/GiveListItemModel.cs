using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 取消赠送
    /// </summary>
    public class GiveListItemModel
    {
        /// <summary>
        /// token
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 组号
        /// </summary>
        public string group_id { get; set; }
    }
}
