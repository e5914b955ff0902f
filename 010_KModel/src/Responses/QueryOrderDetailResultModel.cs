/*
 * Describes an order's detail: header and totals, pay rows grouped as lists of
 * QueryOrderDetailPayInfo cells, goods lines, and refund and invoice text. Its header fields match
 * QueryExChangeOrderInfoResultModel, except that shop_no replaces brh_no, goods replaces details
 * and print_invoice_msg is added. Amounts remain strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryOrderDetailResultModel
   {
      public string shop_no { get; set; }
      public string cashier_name { get; set; }
      public string pos_no { get; set; }
      public string order_time { get; set; }
      public string total_num { get; set; }
      public string total_discounts { get; set; }
      public string total_amount { get; set; }
      public string vip_rebate_amt { get; set; }
      public string vip_rebate_gift_balance { get; set; }
      /// <summary>
      /// The outer list holds groups and the inner list holds cells; with no initializer it is null
      /// until assigned.
      /// </summary>
      public List<List<QueryOrderDetailPayInfo>> pay_info { get; set; }
      public List<QueryOrderDetailGoodsInfo> goods { get; set; }
      public string can_refund { get; set; }
      public string print_invoice_msg { get; set; }   //打印电子发票描述：已开发票，不支持打印；订单支付方式不支持开电子发票，不支持打印；电子发票查询中，请稍后打印；暂无电子发票，不支持打印
   }

   public class QueryOrderDetailPayInfo
   {
      public string weight { get; set; }
      public string text_align { get; set; }
      public string type { get; set; }
      public string text_key { get; set; }
      public string text_value { get; set; }
   }

   /// <summary>
   /// One goods line; discounts is text stored next to price and org_price.
   /// </summary>
   public class QueryOrderDetailGoodsInfo
   {
      public string line_id { get; set; }
      public string good_name { get; set; }
      public string price { get; set; }
      public string org_price { get; set; }
      public string quantity { get; set; }
      public string total_amount { get; set; }
      public string discounts { get; set; }
      public string good_type { get; set; }
   }
}
