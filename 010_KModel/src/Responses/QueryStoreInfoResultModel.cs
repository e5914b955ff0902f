/*
 * Describes a stored order with member, branch and cashier data, totals, pay groups and detail
 * lines. The result's *_total fields sit beside per-line sub_amount, received_amount, dibs_amount
 * and current_amount in QueryStoredetailsInfo. All figures are strings, so any sum needs parsing
 * first.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryStoreInfoResultModel
   {
      public string brh_no { get; set; }
      public string vip_no { get; set; }
      public string vip_name { get; set; }
      public string vip_telephone { get; set; }
      public string branch_name { get; set; }
      public string cashier_no { get; set; }
      public string cashier_name { get; set; }
      public string pos_no { get; set; }
      public string order_time { get; set; }
      /// <summary>
      /// The four *_total fields pair with the same-named per-line fields in details; nothing here
      /// computes one from the other.
      /// </summary>
      public string sub_amount_total { get; set; }
      public string received_amount_total { get; set; }
      public string dibs_amount_total { get; set; }
      public string current_amount_total { get; set; }
      public string dibs_amount { get; set; }
      public string total_num { get; set; }
      public string total_discounts { get; set; }
      public string total_amount { get; set; }
      public string vip_rebate_amt { get; set; }
      public string vip_rebate_gift_balance { get; set; }
      /// <summary>
      /// A list of lists of QueryStorePayInfo cells, using the same cell shape as the order and
      /// exchange detail pay types.
      /// </summary>
      public List<List<QueryStorePayInfo>> pay_info { get; set; }
      public List<QueryStoredetailsInfo> details { get; set; }
      public string can_refund { get; set; }
   }

   public class QueryStorePayInfo
   {
      public string weight { get; set; }
      public string text_align { get; set; }
      public string type { get; set; }
      public string text_key { get; set; }
      public string text_value { get; set; }
   }
   public class QueryStoredetailsInfo
   {
      public string line_id { get; set; }
      public string sheet_no { get; set; }
      public string sub_amount { get; set; }//减去代金券、储值卡等不计入牵引的金额
      public string received_amount { get; set; }//已付金额
      public string dibs_amount { get; set; }//剩余待付金额
      public string current_amount { get; set; }//本次支付金额
      /// <summary>
      /// p_name and p_code are kept apart from name and code; both pairs are plain strings.
      /// </summary>
      public string p_name { get; set; }
      public string p_code { get; set; }
      public string name { get; set; }
      public string code { get; set; }
      public string price { get; set; }
      public string qty { get; set; }
      public string amount { get; set; }
      public string memo { get; set; }
   }
}
