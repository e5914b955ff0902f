/*
 * Describes recharge plans: a reply code and message wrapping a list of PlanDataModel plans. Each
 * plan may carry first-time, date-based and coupon bonuses. GiveData holds one bonus, and
 * CouponsData holds a counted list of CouponsDetail entries. Most figures are strings, but
 * GiveData.type, CouponsData.count and several coupon fields are numeric.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class RechargeDetailModel
   {
      public string code { get; set; }
      public string message { get; set; }
      public List<PlanDataModel> data { get; set; }
   }

   public class PlanDataModel
   {
      /// <summary>
      /// 充值方案id
      /// </summary>
      public string plan_id { get; set; }
      /// <summary>
      /// 充值方案名称
      /// </summary>
      public string plan_name { get; set; }
      /// <summary>
      /// 充值金额
      /// </summary>
      public string amount { get; set; }
      /// <summary>
      /// 赠送金额
      /// </summary>
      public string give_amount { get; set; }
      /// <summary>
      /// 本次获
      ///  分数
      /// </summary>
      public string give_integral { get; set; }
      /// <summary>
      /// 本次获成长值
      /// </summary>
      public string give_grow { get; set; }
      /// <summary>
      /// first_give and date_give both use GiveData; its type field selects between its give_amount
      /// and coupons parts.
      /// </summary>
      public GiveData first_give { get; set; }
      public GiveData date_give { get; set; }
      /// <summary>
      /// coupons_give uses CouponsData directly, not wrapped in GiveData.
      /// </summary>
      public CouponsData coupons_give { get; set; }
   }

   public class GiveData
   {
      /// <summary>
      /// 1 送赠额 2 送优惠券
      /// </summary>
      public int type { get; set; }
      /// <summary>
      /// 充值金额
      /// </summary>
      public string amount { get; set; }
      public string give_amount { get; set; }
      /// <summary>
      /// dates is one string, not a list.
      /// </summary>
      public string dates { get; set; }
      public CouponsData coupons { get; set; }
   }

   public class CouponsData
   {
      /// <summary>
      /// count is an int kept apart from items; nothing ties it to items.Count.
      /// </summary>
      public int count { get; set; }
      public List<CouponsDetail> items { get; set; }
   }

   public class CouponsDetail
   {
      public string type { get; set; }
      public string type_name { get; set; }
      public string id { get; set; }
      public string amount { get; set; }
      public string apply_stores { get; set; }
      public string apply_stores_desc { get; set; }
      public string logo { get; set; }
      public string product_url { get; set; }
      public string rate { get; set; }
      public string title { get; set; }
      public string sub_title { get; set; }
      /// <summary>
      /// less_customer is a double, while its description and amount stay as text.
      /// </summary>
      public double less_customer { get; set; }
      public string less_customer_desc { get; set; }
      public string valid_time_desc { get; set; }
      /// <summary>
      /// num, useable_type and fixed_term are ints, so an unset value reads as zero.
      /// </summary>
      public int num { get; set; }
      public int useable_type { get; set; }
      public string useable_begin_time { get; set; }
      public string useable_end_time { get; set; }
      public string fixed_begin_time { get; set; }
      public int fixed_term { get; set; }
   }
}
