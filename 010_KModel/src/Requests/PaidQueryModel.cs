namespace K.Model.Requests
{
   /// <summary>
   /// Recharge plan query for one member in a given recharge scene.
   /// </summary>
   public class PaidQueryModel:BaseRequestModel
    {
       /// <summary>
       /// 充值场景
       /// </summary>
        public  string recharge_type { get; set; }
       /// <summary>
        /// 会员编码
       /// </summary>
        public string vip_no { get; set; }
    }
}
