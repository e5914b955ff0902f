/*
 * Holds a list of inventory sheets plus a sub_count value, both read from JSON.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class InventoryListModel
    {
        public string sub_count { set; get; }
        public List<InventoryInfoModel> list { set; get; }
    }
}
