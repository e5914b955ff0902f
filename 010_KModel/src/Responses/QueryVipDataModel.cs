/*
 * Holds a member's card number, name, phone, type, points and balance as strings, with a list of
 * voucher entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryVipDataModel
   {
      public string cardNumber { get; set; }
      public string name { get; set; }
      public string phone { get; set; }
      public string type { get; set; }
      public string integral { get; set; }
      public string balance { get; set; }
      public List<QueryVipListModel> list { get; set; }
   }
}
