/*
 * Holds one page of preset items with paging flags, the current tab and tab names. Tabs here is a
 * list of plain strings, unlike the TabInfo lists elsewhere, and the result class never references
 * QueryPresetTabDetails.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryPresetItemResultModel
   {
      public string Has_Prev { get; set; }
      public string Has_Next { get; set; }
      public string Page_Total { get; set; }
      public string Page { get; set; }
      public string Current_Tab { get; set; }
      public List<QueryPresetItemDetails> List { get; set; }
      public List<string> Tabs { get; set; }
      public string Tab_Count { get; set; }
      public string board_page { get; set; }
   }

   public class QueryPresetTabDetails
   {
      public string Tab_Name { get; set; }
   }

   public class QueryPresetItemDetails
   {
      public string Name { get; set; }
      public string Code { get; set; }
      public string ai_code_new { get; set; }
      public string Short_Code { get; set; }
      public string Sale_Price { get; set; }
      public string Unit { get; set; }
      /// <summary>
      /// Select is kept as text, not a bool.
      /// </summary>
      public string Select { get; set; }
      public string key { get; set; }
   }
}
