/*
 * Row shape for per-sheet base settings, matched by sheet_id; SheetBaseConfigService deserializes
 * JSON into lists of it, both for queries and for building requests.
 */
using System;

namespace midevel.MideVelModel
{
    public class SheetBaseConfig
    {
        
        public Int64? id { get; set; }
        public string sheet_id { get; set; }

        public string  voucher_word { get; set; }

        public string  summary { get; set; }
        public string  summary_desc { get; set; }

        public string  alltoone_code { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }





    }
}
