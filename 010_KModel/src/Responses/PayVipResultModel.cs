/*
 * Shapes a member payment result: a member detail object, lists of pay rows and coupons, and
 * string totals and flags. PayResultDetailModel describes one row within pays. Every amount and
 * flag here is a string, so callers parse before doing any arithmetic or comparison.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class PayVipResultModel
   {
      /// <summary>
      /// Reuses QueryVipMDetailModel, so the full member detail shape travels inside each payment
      /// result.
      /// </summary>
      public QueryVipMDetailModel vip { get; set; }
      public List<PayResultDetailModel> pays { get; set; }
      public List<CouponModel> coupons { get; set; }
      public string sum_amt { get; set; }
      public string spec_sum_amt { get; set; }
      public string discount_sum_amt { get; set; }
      public string total_amt { get; set; }
      public string disable_reasons { get; set; }
      public string is_show_recharge { get; set; }
      public string integral_deduction_rule { get; set; }
      public string can_delete_coupon { get; set; }
      public string plus_type { get; set; }
      public string plus_name { get; set; }
      public string coupon_count { get; set; }
   }

   /// <summary>
   /// One entry of PayVipResultModel.pays; balances, amounts and counts all stay as text.
   /// </summary>
   public class PayResultDetailModel
   {
      public string row { get; set; }
      public string pay_no { get; set; }
      public string pay_amt { get; set; }
      public string pay_name { get; set; }
      public string pay_title { get; set; }
      public string pay_balance { get; set; }
      public string pay_balance_desc { get; set; }
      public string disable { get; set; }
      public string count { get; set; }
   }
}
