/*
 * Holds upload status entries, one UploadInfoModel per line id. Each has a sync time, total and
 * done counts, a percent, and message or reason text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单查询上传状态列表数据模型
    /// </summary>
    public class OrderQuerySyncListModel
    {
        public List<UploadInfoModel> list { get; set; }
    }

    public class UploadInfoModel
    {
        public string line_id { get; set; }
        public string sync_time { get; set; }
        public string total_num { get; set; }
        public string count { get; set; }
        /// <summary>
        /// Percent arrives as a string and is not computed here from count and total_num.
        /// </summary>
        public string percent { get; set; }
        public string message { get; set; }
        public string reason { get; set; }

    }
}
