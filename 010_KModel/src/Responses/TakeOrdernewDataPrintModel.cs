/*
 * Pairs a has_order flag string with a list of order strings that starts null.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class TakeOrdernewDataPrintModel
    {
        /// <summary>
        /// 有订单为1，否则为0
        /// </summary>
        public string has_order { get; set; }
        public List<string> orders { get; set; }
    }
}
