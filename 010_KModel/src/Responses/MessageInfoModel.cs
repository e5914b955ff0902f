/*
 * Holds one page of messages: page counters as strings and a list of MessageInfo entries, each
 * with id, type, subtype, content, time and status.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class MessageInfoModel
    {
        public string current_page { set; get; }
        public string total_page { set; get; }
        public List<MessageInfo> list { set; get; }

        /// <summary>
        /// Creates the list up front so it is empty rather than null when the response has no list
        /// key.
        /// </summary>
        public MessageInfoModel()
        {
            list = new List<MessageInfo>();
        }
    }

    public class MessageInfo
    {
        public string id { set; get; }
        public string msg_type { set; get; }     
        public string msg_sub_type { set; get; }
        public string content { set; get; }
        public string time { set; get; }
        public string status { set; get; }
    }
}
