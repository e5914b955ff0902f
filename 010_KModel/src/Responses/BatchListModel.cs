/*
 * Represents one batch row with sequence and batch numbers, branch fields, a range name, an
 * operation time and a remark, all as strings.
 */
namespace K.Model.Responses
{
   public class BatchListModel
    {
        public string seq_no { get; set; }
        public string batch_no { get; set; }
        public string brh_no { get; set; }
        public string brh_name { get; set; }
        public string brh_info { get; set; }
        public string range_name { get; set; }
        public string operate_time { get; set; }
        public string remark { get; set; }
    }
}
