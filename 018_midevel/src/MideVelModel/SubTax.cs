/*
 * Row shape tying a subject_id to a tax rate, held as a string, with an is_select flag;
 * SubTaxService converts lists of it.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubTax
    {
        public Int64? id { get; set; }
        public string is_select { get; set; }
        public string subject_id { get; set; }
        public string taxrate { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }


    }
}
