using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 并发商品录入模型
    /// </summary>
    public class InputPracticePromptModel
    {
        /// <summary>
        /// Item entry used in practice mode.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 方式
        /// </summary>
        public string way { get; set; }
    }
}
