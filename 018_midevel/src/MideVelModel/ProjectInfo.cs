/*
 * Flat record for a project entry: a nullable Int64 id plus string fields, including branch_code,
 * with no behaviour of its own.
 */
using System;

namespace midevel.MideVelModel
{
    public class ProjectInfo
    {
        public Int64?  id { get; set; }
        public string jxc_id { get; set; }


        public string jxc_name { get; set; }

        public string project_type { get; set; }
        public string project_id { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
