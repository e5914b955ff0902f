using System.Collections.Generic;

namespace K.Model.Responses
{
   /// <summary>
   /// Full member detail. Money and counts are strings.
   /// </summary>
   public class QueryVipMDetailModel
   {
      /// <summary>
      /// 是否储值卡
      /// </summary>
      public string is_shopping_card { get; set; }
      /// <summary>
      /// 输入匹配字符串
      /// </summary>
      public string input_str { get; set; }
      /// <summary>
      /// VIP卡号
      /// </summary>
      public string vip_no { get; set; }
      /// <summary>
      /// 账户类别
      /// </summary>
      public string category_no { get; set; }
      /// <summary>
      /// 账户名称
      /// </summary>
      public string category_name { get; set; }
      /// <summary>
      /// 电话号码
      /// </summary>
      public string telephone { get; set; }
      /// <summary>
      /// VIP姓名
      /// </summary>
      public string name{ get; set; }
      /// <summary>
      /// 真实姓名
      /// </summary>
      public string real_name { get; set; }
      /// <summary>
      /// 生日
      /// </summary>
      public string birthday { get; set; }
      /// <summary>
      /// 性别
      /// </summary>
      public string sex { get; set; }
      /// <summary>
      /// 身份证号
      /// </summary>
      public string id_card { get; set; }
      /// <summary>
      /// 真实身份证号
      /// </summary>
      public string real_id_card{ get; set; }
      /// <summary>
      /// 备注
      /// </summary>
      public string memo { get; set; }
      /// <summary>
      /// 赊销额度
      /// </summary>
      public string available_credit_limit { get; set; }
      /// <summary>
      /// 卡磁号
      /// </summary>
      public string card_number { get; set; }
      /// <summary>
      /// 积分
      /// </summary>
      public string integral { get; set; }
      /// <summary>
      /// 积分规则
      /// </summary>
      public string integral_rule { get; set; }
      /// <summary>
      /// 账户余额(充值+赠送+返利余额)
      /// </summary>
      public string account_balance { get; set; }
      /// <summary>
      /// 充值余额
      /// </summary>
      public string recharge_balance { get; set; }
      /// <summary>
      /// 赠送余额
      /// </summary>
      public string gift_balance { get; set; }
      /// <summary>
      /// E卡余额
      /// </summary>
      public string e_change { get; set; }
      /// <summary>
      /// 累计消费
      /// </summary>
      public string total_consume { get; set; }
      /// <summary>
      /// 累计积分
      /// </summary>
      public string total_integral { get; set; }
      /// <summary>
      /// 优惠规则
      /// </summary>
      public string preferential { get; set; }
      /// <summary>
      /// 到期时间
      /// </summary>
      public string expiration_time { get; set; }
      /// <summary>
      /// 积分抵扣规则
      /// </summary>
      public string integral_deduction_rule { get; set; }
      /// <summary>
      /// 优惠券数量
      /// </summary>
      public string coupon_num { get; set; }
      /// <summary>
      /// 销售时可以使用的优惠券
      /// </summary>
      public List<CouponModel> sell_coupons { get; set; }
      /// <summary>
      /// 优惠券
      /// </summary>
      public List<CouponModel> coupons { get; set; }
      /// <summary>
      /// 销售时不可使用的优惠券
      /// </summary>
      public List<CouponModel> unavailable_coupons { get; set; }
      /// <summary>
      /// 是否允许快捷付款
      /// </summary>
      public string is_quick_pay { get; set; }
      /// <summary>
      /// 付款密码(该字段以前用来判断是否要密码支付,现改用 is_quick_pay 代替,该字段正常)
      /// </summary>
      public string vip_pay_pwd { get; set; }
      /// <summary>
      /// 支付方式(是否记录积分)
      /// </summary>
      public string vip_pay_mode { get; set; }
      /// <summary>
      /// Coupon error text; null when absent.
      /// </summary>
      public string coupons_error_msg { get; set; }
      /// <summary>
      /// plus会员类型(common/gold)
      /// </summary>
      public string plus_type { get; set; }
      /// <summary>
      /// plus会员类型名称(普通plus会员/黄金plus会员)
      /// </summary>
      public string plus_name { get; set; }
      /// <summary>
      /// plus会员优惠
      /// </summary>
      public string plus_preferential { get; set; }
      /// <summary>
      /// 会员展现
      /// </summary>
      public List<VipShowModel> show { get; set; }
      /// <summary>
      /// 是否允许查总部会员，1需要查 0不需要查
      /// </summary>
      public string query_hq_vip_flag { get; set; }
      /// <summary>
      /// 会员信息页的查总部会员失败/未查到提示展示文案
      /// </summary>
      public string query_hq_vip_msg { get; set; }
      /// <summary>
      /// Password flag as a string.
      /// </summary>
      public string is_has_pwd { get; set; }
      public string user_id { get; set; }
      /// <summary>
      /// Monthly and daily counts and limits as strings; parse before comparing.
      /// </summary>
      public string month_consume_count { get; set; }
      public string month_consume_times { get; set; }
      public string day_consume_quota { get; set; }
      public string day_consume_amt { get; set; }
      /// <summary>
      /// E卡余额
      /// </summary>
      public string e_balance { get; set; }
      /// <summary>
      /// 会员状态描述
      /// </summary>
      public string status_desc { get; set; }
      /// <summary>
      /// 会员码支付验证码
      /// </summary>
      public string member_code_pay { get; set; }
      /// <summary>
      /// 允许会员信息修改
      /// </summary>
      public string show_modify { get; set; }
   }
}
