/*
 * One voucher entry: name, description and expiry date, all strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class QueryVipListModel
   {
      public string voucherName { get; set; }
      public string desc { get; set; }
      public string expirationDate { get; set; }
   }
}
