/*
 * Row pairing a voucher_word with a project_word for a branch_code.
 */
using System;

namespace midevel.MideVelModel
{
    public class VoucherWord
    {
        public Int64? id { get; set; }
        public string voucher_word { get; set; }
        public string project_word { get; set; }
        public string branch_code { get; set; }


    }
}
