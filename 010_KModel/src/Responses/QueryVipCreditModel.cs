using System.Collections.Generic;

namespace K.Model.Responses
{
   /// <summary>
   /// Credit query reply. amount is the remaining limit, total_amount the full limit.
   /// </summary>
   public class QueryVipCreditModel
   {
      public string vip_no { get; set; }
      /// <summary>
      /// 剩余赊销额度
      /// </summary>
      public string amount { get; set; }
      /// <summary>
      /// 赊销额度
      /// </summary>
      public string total_amount { get; set; }
      /// <summary>
      /// Outstanding credit orders; null when absent.
      /// </summary>
      public List<CreditOrderModel> orders { get; set; }
   }

   /// <summary>
   /// 赊销历史列表
   /// </summary>
   public class CreditOrderModel
   {
      /// <summary>
      /// 序号
      /// </summary>
      public string sheet_no { get; set; }
      /// <summary>
      /// 销售日期
      /// </summary>
      public string sale_date { get; set; }
      /// <summary>
      /// 减去代金券、储值卡等不计入赊销的金额
      /// </summary>
      public string sub_amount { get; set; }
      /// <summary>
      /// 已付金额
      /// </summary>
      public string received_amount { get; set; }
      /// <summary>
      /// 剩余赊欠额
      /// </summary>
      public string dibs_amount { get; set; }
   }
}
