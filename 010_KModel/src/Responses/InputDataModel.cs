/*
 * Holds an input prompt response: text fields read from JSON, two bool flags, and one cart line
 * item of type OrderCartListModel.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 输入提示数据模型
    /// </summary>
    public class InputDataModel
    {
        public string auth_name { set; get; }
        public string auth_type { set; get; }
        public string message { set; get; }
        public string key { set; get; }
        public string ai_code { set; get; }
        public string ai_code_new { set; get; }
        public string ai_voice { set; get; }
        public string ok { set; get; }
        /// <summary>
        /// Starts as an empty string, so it is non-null when the JSON has no such key. Assist below
        /// works the same way.
        /// </summary>
        public string Operate { set; get; } = "";
        public string Assist { set; get; } = "";
        public string title { set; get; }
        /// <summary>
        /// The attribute binds this PascalCase property to the snake_case JSON key. VipNo and
        /// VipClsNo do the same.
        /// </summary>
        [JsonProperty("cancel_text")]
        public string CancelText { set; get; }
        [JsonProperty("vip_no")]
        public string VipNo { set; get; }
        [JsonProperty("vip_cls_no")]
        public string VipClsNo { set; get; }
        public bool IsNeedCallInput { set; get; }

        public bool IsContinuePay { set; get; }

        public OrderCartListModel Item { set; get; }
    }
}
