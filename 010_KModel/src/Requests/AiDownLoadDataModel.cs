/*
 * Holds a token, ai_id, branch and POS fields and a local file path as settable strings.
 */
namespace K.Model.Requests
{
    public class AiDownLoadDataModel
    {
        public string token { get; set; }

        public string ai_id { get; set; }

        public string branch_no { get; set; }

        public string branch_name { get; set; }

        public string pos_no { get; set; }

        public string local_file_path { get; set; }
    }
}
