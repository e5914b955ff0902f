/*
 * Holds an order's discount breakdown as two lists of name and amount pairs: per-detail entries in
 * DiscountDetail and totals in DiscountSum. Amounts are kept as strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class OrderDiscountDetailModel
    {
        public List<DiscountDetail> discount_detail { set; get; }
        public List<DiscountSum> discount_sum { set; get; }
    }

    public class DiscountDetail
    {
        public string detail_name { set; get; }
        public string detail_amount { set; get; }
    }


    public class DiscountSum
    {
        public string sum_name { set; get; }
        public string sum_amount { set; get; }
    }

}
