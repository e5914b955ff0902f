/*
 * Row shape tying a subject_id to a branch number and name with an is_select flag string;
 * SubBranchService turns JSON lists of it into tables.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubBranch
    {
        public Int64?  id { get; set; }
        public string is_select { get; set; }
        public string subject_id { get; set; }
        public string branch_no { get; set; }
        public string  branch_name { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }


        public string branch_type { get; set; }
        public string branch_code { get; set; }


    }
}
