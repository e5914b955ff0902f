/*
 * Requires token and operate at construction; way defaults to "1" unless the three-argument
 * constructor supplies it.
 */
using K.Model.Requests;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 预支付模型
    /// </summary>

    public class PrePayModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        /// <summary>
        /// 交易类型
        /// </summary>
        public string way { get; set; }
        /// <summary>
        /// The two-argument form fixes way, e.g. new PrePayModel(t, op) gives way == "1".
        /// </summary>
        public PrePayModel(string token, string operate)
        {
            this.token = token;
            this.operate = operate;
            way = "1";
        }
        /// <summary>
        /// Copies way through unchanged, so a null argument leaves way null.
        /// </summary>
        public PrePayModel(string token, string operate, string way)
        {
            this.token = token;
            this.operate = operate;
            this.way = way;
        }
    }
}
