/*
 * Row shape linking a subject_id to a protype_id with a nullable sequence; SubProService both
 * reads it and builds requests from it.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubPro
    {
        public Int64? id { get; set; }
        public string subject_id { get; set; }
        public string  protype_id { get; set; }
        public int? sequence { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
