namespace K.Model.Responses
{
   /// <summary>
   /// prints is left as object because its shape is not fixed here.
   /// </summary>
   public class VipChangeIntegralDataModel
    {
       /// <summary>
       /// 会员信息
       /// </summary>
       public QueryVipMDetailModel vip { get; set; }
       /// <summary>
       /// 打印
       /// </summary>
       public object prints { get; set; }
       /// <summary>
       /// 积分换余额规则
       /// </summary>
       public string integral_to_balance_rule { get; set; }
        /// <summary>
        /// 兑换额度
        /// </summary>
       public string amount { get; set; }
    }
}
