/*
 * Row shape for a subject with type, level and parent id; SubjectInfoService sorts query results
 * by type, id and level, and can match rows on subject_parentid instead of subject_id.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubjectInfo
    {
        public Int64?  id { get; set; }
        public string subject_id { get; set; }
        public string subject_name { get; set; }
        public string subject_type { get; set; }
        public string subject_level { get; set; }
        public string subject_parentid { get; set; }
        public string subject_about { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }

        public string branch_code { get; set; }


    }
}
