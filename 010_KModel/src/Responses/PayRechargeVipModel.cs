using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
   /// <summary>
   /// Reply to a stored-value top-up. Amounts, points and counts all arrive as strings, so callers
   /// must parse them before doing arithmetic.
   /// </summary>
   public class PayRechargeVipModel
   {
      /// <summary>
      /// Arrives as a string flag, not a bool, so compare it against the server's literal value
      /// rather than casting it.
      /// </summary>
      public string is_shopping_card { get; set; }

      /// <summary>
      /// Kept as a string, so an id with leading zeros or letters passes through unchanged.
      /// </summary>
      public string user_id { get; set; }

      /// <summary>
      /// VIP卡号
      /// </summary>
      public string vip_no { get; set; }

      /// <summary>
      /// VIP名称
      /// </summary>
      public string vip_name { get; set; }
      /// <summary>
      /// 电话号码
      /// </summary>
      public string telephone { get; set; }
      /// <summary>
      /// 卡磁号
      /// </summary>
      public string card_number { get; set; }
      /// <summary>
      /// 充值金额
      /// </summary>
      public string recharge_amount { get; set; }
      /// <summary>
      /// 当前充值金额
      /// </summary>
      public string curr_recharge_amount { get; set; }
      /// <summary>
      /// 赠送金额
      /// </summary>
      public string gift_amount { get; set; }
      /// <summary>
      /// 当前赠送金额
      /// </summary>
      public string curr_gift_amount { get; set; }
      /// <summary>
      /// 账户余额(充值+赠送)
      /// </summary>
      public string curr_balance { get; set; }
      /// <summary>
      /// E卡余额
      /// </summary>
      public string curr_e_change_amount { get; set; }
      /// <summary>
      /// 积分
      /// </summary>
      public string integral { get; set; }
      /// <summary>
      /// 本次获专$分数
      /// </summary>
      public string curr_integral { get; set; }
      /// <summary>
      /// 优惠券数量
      /// </summary>
      public string curr_coupons_count { get; set; }
      /// <summary>
      /// 优惠券数量
      /// </summary>
      public string coupons_count { get; set; }
      /// <summary>
      /// 积累成长值
      /// </summary>
      public string growth { get; set; }
      /// <summary>
      /// 本次成长值
      /// </summary>
      public string curr_growth { get; set; }
      /// <summary>
      /// 会员类型名
      /// </summary>
      public string category_name { get; set; }
      /// <summary>
      /// 会员类型编号
      /// </summary>
      public string category_no { get; set; }
      /// <summary>
      /// 优惠规则
      /// </summary>
      public string preferential { get; set; }

      /// <summary>
      /// 储值卡场景1品牌专享储值卡 2通用储值卡
      /// </summary>
      public string scene { get; set; }

      /// <summary>
      /// 其他权益
      /// </summary>
      public List<string> other_benefits { get; set; }
      /// <summary>
      /// 付款享权益
      /// </summary>
      public List<string> pay_benefits { get; set; }
      /// <summary>
      /// 付款送福利
      /// </summary>
      public List<string> pay_gifts { get; set; }
      /// <summary>
      /// Raw expiry value; plus_expired_time_desc below holds the display text for it, so show that
      /// one.
      /// </summary>
      public string plus_expired_time { get; set; }
      /// <summary>
      /// plus会员到期时间
      /// </summary>
      public string plus_expired_time_desc { get; set; }
      /// <summary>
      /// plus会员优惠
      /// </summary>
      public string plus_preferential { get; set; }
   }
}
