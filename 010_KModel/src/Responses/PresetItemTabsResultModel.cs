/*
 * Describes one page of tabs with paging flags, and TabInfo describes each tab; page numbers are
 * strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class PresetItemTabsResultModel
   {
      public string Has_Prev { get; set; }
      public string Has_Next { get; set; }
      public string Page_Total { get; set; }
      public string Page { get; set; }
      public List<TabInfo> Tabs { get; set; }
      public string current_tab { get; set; }
   }

   /// <summary>
   /// Also used by PresetItemEndTabs.
   /// </summary>
   public class TabInfo
   {
      public string tab_no { get; set; }
      public string tab_name { get; set; }
      public string can_edit { get; set; }
   }
}
