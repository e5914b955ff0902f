/*
 * Row shape for a sheet entry; SheetIdInfoService pairs it with an is_active condition of "y" and
 * sorts query results by the nullable sequence field.
 */
using System;

namespace midevel.MideVelModel
{
    public class SheetIdInfo
    {
        public Int64?  id { get; set; }
        public string sheet_id { get; set; }

        public string is_active { get; set; }

        public int? sequence { get; set; }

        public string description { get; set; }

        public string field { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }




    }
}
