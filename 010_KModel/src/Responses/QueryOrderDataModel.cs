/*
 * Holds one order summary row; every field, including amount and time, is a string.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class QueryOrderDataModel
   {
      public string id { get; set; }
      public string order_id { get; set; }    
      public string num { get; set; }
      public string transaction_time { get; set; }
      public string transaction_amount { get; set; }
      public string member { get; set; }
      /// <summary>
      /// Capitalised because lowercase operator is a C# keyword.
      /// </summary>
      public string Operator { get; set; }
   }
}
