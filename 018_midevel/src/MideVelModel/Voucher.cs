/*
 * Row shape for a voucher header: sheet number, voucher date, operator id and operator date, all
 * kept as strings; VoucherService converts lists of it.
 */
using System;

namespace midevel.MideVelModel
{
    public class Voucher
    {
        public Int64? id { get; set; }
        public string sheet_no { get; set; }
        public string voucher_date { get; set; }
        public string oper_id { get; set; }

        public string oper_date { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
