/*
 * Groups label items under one class name. Item holds that class's LableItemListModel entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class LableClassListModel
    {
        public string cls_name { set; get; }

        public List<LableItemListModel> Item { set; get; }
    }
}
