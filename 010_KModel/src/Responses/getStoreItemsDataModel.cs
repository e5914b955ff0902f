/*
 * Wraps a list of entries of the lowercase class list, each with a code and a name.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class getStoreItemsDataModel
    {
        public List<list> list { get; set; }
    }
    public class list
    {
        
        public string code { get; set; }
        
        public string name { get; set; }
    }
}
