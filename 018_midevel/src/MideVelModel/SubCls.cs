/*
 * Row shape tying a subject_id to an item class id and name; SubClsService converts JSON lists of
 * it into tables.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubCls
    {
        public Int64?  id { get; set; }
        public string subject_id { get; set; }
        public string itemcls_id { get; set; }
        public string itemcls_name { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
