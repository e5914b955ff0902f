/*
 * Row shape tying a subject_id to a supcust number and name with an is_select flag;
 * SubSupcustService converts JSON lists of it into tables.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubSupcust
    {
        public Int64?  id { get; set; }
        public string is_select { get; set; }

        public string subject_id { get; set; }
        public string  supcust_no { get; set; }

        public string supcust_name { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
