/*
 * Flat record for a project type, keyed by protype_id, which SubPro also carries; every member is
 * nullable and it holds no logic.
 */
using System;

namespace midevel.MideVelModel
{
    public class ProjectTypeInfo
    {
        public Int64?  id { get; set; }
        public string protype_id { get; set; }

        public string protype_name { get; set; }

        public string protype_voucher { get; set; }

     
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
