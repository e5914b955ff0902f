/*
 * Row shape tying a subject_id to a payment way and name plus an is_select flag string;
 * SubPayService converts JSON lists of it into tables.
 */
using System;

namespace midevel.MideVelModel
{
    public class SubPay
    {
        public Int64?  id { get; set; }
        public string is_select { get; set; }
        public string subject_id { get; set; }
        public string  pay_way { get; set; }
        public string  pay_name { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string branch_code { get; set; }
    }
}
