/*
 * Row shape tying a subject_id to a pool_flag string with an is_select flag; SubPoolService
 * converts JSON lists of it into tables.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubPool
    {
        public Int64?  id { get; set; }
        public string is_select { get; set; }
        public string subject_id { get; set; }
        public string  pool_flag { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
