/*
 * Describes an order looked up for exchange: header totals, pay rows and line details. pay_info is
 * a list of lists, where each inner list is one group of QueryExChangeOrderPayInfo cells carrying
 * weight, alignment, type and key/value text. All figures stay as strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryExChangeOrderInfoResultModel
   {
      public string brh_no { get; set; }
      public string cashier_name { get; set; }
      public string pos_no { get; set; }
      public string order_time { get; set; }
      public string total_num { get; set; }
      public string total_discounts { get; set; }
      public string total_amount { get; set; }
      public string vip_rebate_amt { get; set; }
      public string vip_rebate_gift_balance { get; set; }
      /// <summary>
      /// Nested lists: the outer index picks a group and the inner index picks a cell; with no
      /// initializer, either level may be null.
      /// </summary>
      public List<List<QueryExChangeOrderPayInfo>> pay_info { get; set; }
      public List<QueryExChangeOrderDetailsInfo> details { get; set; }
      public string can_refund { get; set; }
   }

   public class QueryExChangeOrderPayInfo
   {
      public string weight { get; set; }
      public string text_align { get; set; }
      public string type { get; set; }
      public string text_key { get; set; }
      public string text_value { get; set; }
   }
   /// <summary>
   /// One line of details; amt and org_amt sit beside price and org_price as text.
   /// </summary>
   public class QueryExChangeOrderDetailsInfo
   {
      public string line_id { get; set; }
      public string item_type { get; set; }
      public string item_code { get; set; }
      public string item_name { get; set; }
      public string item_no { get; set; }
      public string item_id { get; set; }
      public string unit { get; set; }
      public string unit_id { get; set; }
      public string qty { get; set; }
      public string org_price { get; set; }
      public string org_amt { get; set; }
      public string price { get; set; }
      public string amt { get; set; }
   }
}
