/*
 * Holds a list of id and name pairs, both strings, as QuerySalesListModel entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QuerySalesDataModel
   {
      public List<QuerySalesListModel> list { get; set; }
   }

   public class QuerySalesListModel
   {
      public string id { get; set; }
      public string name { get; set; }
   }
}
