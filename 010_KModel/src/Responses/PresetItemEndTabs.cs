/*
 * Wraps a list of TabInfo entries, the type declared alongside PresetItemTabsResultModel.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class PresetItemEndTabs
   {
      public List<TabInfo> Tabs { get; set; }
   }
}
