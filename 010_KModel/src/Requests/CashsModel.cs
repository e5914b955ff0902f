using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// Request by physical card code, with card_mode telling how the card is read.
    /// </summary>
    public class CashsModel
    {
        public string token { get; set; }
        /// <summary>
        /// operate
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 卡模式
        /// </summary>
        public string card_mode { get; set; }
    }
}
