/*
 * Holds a record's header totals as strings, along with its line items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryDetailDataModel
   {
      public string num { get; set; }
      public string time { get; set; }
      /// <summary>
      /// Lowercase operator is a C# keyword and would need an @ prefix.
      /// </summary>
      public string Operator { get; set; }
      public string total_amount { get; set; }
      public string pay_amount { get; set; }
      public string card_amount { get; set; }
      public List<QueryDetailListModel> list { get; set; }
   }
}
