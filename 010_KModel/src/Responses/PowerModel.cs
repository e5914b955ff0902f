/*
 * Groups one string property per permission entry, with no logic of its own, so callers compare
 * the text themselves. Several entries appear twice in different casing or spelling, such as
 * Settings and settings, Order_delete and order_delete, and Order_cashbox and order_cash_box. Each
 * is a separate property, so code must read the same one that the data fills, or it will see null.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 保存用户权限的实体
    /// </summary>
   public class PowerModel
   {
      public string Order_refund { get; set; }
      public string Order_exchange { get; set; }
      public string Order_cashbox { get; set; }
      public string Order_cashbill { get; set; }
      public string Order_delete { get; set; }
      public string Order_discount { get; set; }
      public string Item_discount { get; set; }
      public string Item_price { get; set; }
      public string Item_gift { get; set; }
      public string Onlineorder { get; set; }
      public string Settings { get; set; }
      public string order_print_previous { get; set; }
      public string order_print_history { get; set; }
      public string vip_query { get; set; }
      public string vip_amount { get; set; }
      public string vip_consume { get; set; }
      public string Vip_card { get; set; }
      public string Vip_buy { get; set; }
      public string vip_register { get; set; }
      public string Rpt_order { get; set; }
      public string Rpt_cash { get; set; }
      public string Order_query { get; set; }
      public string away_duty { get; set; }
      /// <summary>
      /// Distinct from Settings above; only letter case separates the two properties.
      /// </summary>
      public string settings { get; set; }
      public string order_delete { get; set; }
      public string settle_duty { get; set; }
      public string settle_daily { get; set; }
      public string order_cash_box { get; set; }
      public string batch_inventory { get; set; }
      public string change_vip_password { get; set; }
      public string user_change_password { get; set; }
   }
}
