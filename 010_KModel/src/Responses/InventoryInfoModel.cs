/*
 * Describes one inventory sheet as read from JSON, on top of the inherited CommonMsgModel members.
 * It carries identifiers, branch, operator, machine, state and print details, totals, and the
 * goods lines as GoodsInfo entries. Numbers and times arrive as strings, so callers must parse
 * them.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class InventoryInfoModel : CommonMsgModel
    {
        public string seq_no { set; get; }
        public string order_no { set; get; }
        public string batch_no { set; get; }
        public string sheet_no { set; get; }
        public string brh_no { set; get; }
        public string brh_name { set; get; }
        public string brh_info { set; get; }
        public string range_name { set; get; }

        public string save_time { set; get; }
        public string upload_time { set; get; }   
        public string oper_no { set; get; }
        public string oper_name { set; get; }
        public string oper_info { set; get; }
        public string mac_no { set; get; }
        public string state { set; get; }
        public string fail_msg { set; get; }

        public string print_count { set; get; }
        public string print_time { set; get; }

        public string pos_no { set; get; }
        public string total_qty { set; get; }
        public string total_amount { set; get; }
        /// <summary>
        /// Null when the response lacks the list key; nothing in this class initialises it.
        /// </summary>
        public List<GoodsInfo> list { set; get; }
        /// <summary>
        /// Typed object, so Newtonsoft keeps whatever JSON token it finds here (for example a
        /// JObject or JArray) for later code to interpret.
        /// </summary>
        public object prints { set; get; }


    }

    /// <summary>
    /// One goods line of an inventory sheet. Quantity, price and amount stay strings as received.
    /// </summary>
    public class GoodsInfo
    {
        public string seq_no { set; get; }
        public string amt { set; get; }
        public string code { set; get; }
        public string org_code { set; get; }
        public string control_qty { set; get; }
        public string name { set; get; }
        public string price { set; get; }
        public string org_price { set; get; }
        public string promote_amt { set; get; }
        public string qty { set; get; }
        public string unit { set; get; }
    
    }

}
