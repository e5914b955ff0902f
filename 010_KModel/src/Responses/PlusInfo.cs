/*
 * Describes one selectable paid membership plan: row, names, plan id, prices, benefit and gift
 * lists, and selection and disable flags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class PlusInfo
    {
        public string row { set; get; }
        public string name { set; get; }
        public string plan_id { set; get; }
        public string plan_name { set; get; }
        public string price { set; get; }
        public string org_price { get; set; }
        public List<string> benefits { set; get; }
        public List<string> gifts { set; get; }
        /// <summary>
        /// is_select is a string flag, so a selected check compares text. The benefits and gifts
        /// lists above are null when absent.
        /// </summary>
        public string is_select { set; get; }
        /// <summary>
        /// sum_amt = price + 线上年卡的pos_card_price
        /// </summary>
        public string sum_amt_desc { set; get; }
        /// <summary>
        /// 是否禁用此购买方案：1是0否
        /// </summary>
        public string is_disable { set; get; }
    }
}
