/*
 * Describes a download reply: a remaining-time value plus a list of per-branch, per-POS file
 * entries, each tagged with a device type.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class AiDownLoadModel
    {

        public string remaining_time { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null unless it is set; check it before iterating.
        /// </summary>
        public List<AiDownLoad> list { get; set; }
    }

    public class AiDownLoad
    {
        public string id { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string pos_no { get; set; }
        public string file_path { get; set; }
        public string devices_type { get; set; }//ipad监视器 DHLCD2201MM ；一线通监视器 查看sn.txt文件
    }
}
