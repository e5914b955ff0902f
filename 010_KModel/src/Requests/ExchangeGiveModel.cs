using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// Changes the quantity of one exchange or gift line, selected by line_id within a scene.
    /// </summary>
    public class ExchangeGiveModel
    {
        public string token { get; set; }
        /// <summary>
        /// 场景(OK)
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }
    }
}
