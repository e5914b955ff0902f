/*
 * Carries a token, a description and an amount, the amount kept as a string and never parsed here.
 */
using Newtonsoft.Json;
namespace K.Model.Requests
{
    public class CashNewModel
    {
        public string token { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string describe { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string amount { get; set; }
    }
}
