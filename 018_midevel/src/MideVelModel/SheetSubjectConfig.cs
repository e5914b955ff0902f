/*
 * Row shape linking a sheet_id to a subject_id with direction, money type and tax type strings;
 * its key is flow_id rather than id, and SheetSubjectConfigService reads and builds lists of it.
 */
using System;

namespace midevel.MideVelModel
{
    public class SheetSubjectConfig
    {
        public Int64?  flow_id { get; set; }
        public string sheet_id { get; set; }
        public int? sequence { get; set; }
        public string subject_id { get; set; }
        public string direction { get; set; }
        public string moneytype { get; set; }
        public string taxtype { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
