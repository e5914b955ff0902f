/*
 * Wraps a flat list of LableItemListModel entries read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class LableItemDataModel
    {
        public List<LableItemListModel> list { set; get; }
    }
}
