/*
 * Holds delivery tracking for an order: rider name and phone, delivery type, a code, and a list of
 * time-stamped nodes.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class OrderNodeModel
    {
        public string rider_name { set; get; }
        public string rider_phone { set; get; }
        public string delivery_type { set; get; }//美团;饿了吗;自配送
        public string express_code { set; get; }//到家业务生鲜确认号
        public List<NodeModel> nodes { set; get; }
    }
    public class NodeModel
    {
        public string time { set; get; }
        public string desc { set; get; }
        /// <summary>
        /// The only bool here. Newtonsoft needs true or false in the JSON, and it stays false when
        /// the key is absent.
        /// </summary>
        public bool linevis { set; get; }
    }
}
