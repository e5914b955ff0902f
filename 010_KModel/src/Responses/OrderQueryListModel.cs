/*
 * Holds one page of order query rows plus paging counters, the current line id and a sync flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单查询列表数据模型
    /// </summary>
    public class OrderQueryListModel
    {
        public List<QueryListModel> list { get; set; }
        /// <summary>
        /// These counts are int, so Newtonsoft must convert them. A non-numeric value throws during
        /// deserialization.
        /// </summary>
        public int total_page { get; set; }
        public int current_page { get; set; }
        public string current_line_id { get; set; }
        public int total_count { get; set; }


        public string is_sync { get; set; }//是否需要刷新完成上传 1 表示需要,2 表示不需要，

    }
}
