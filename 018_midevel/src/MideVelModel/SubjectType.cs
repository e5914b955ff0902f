/*
 * Row shape for a subject type with an is_active flag and a nullable sequence; SubjectTypeService
 * reads it and builds requests from it.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubjectType
    {
        public Int64?  id { get; set; }
        public string subtype_id { get; set; }
        public string subtype_name { get; set; }
        public string is_active { get; set; }
        public int? sequence { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
