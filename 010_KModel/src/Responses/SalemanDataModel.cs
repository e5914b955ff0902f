/*
 * Wraps a list of salesperson entries, each holding a number and a name.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class SalemanDataModel
    {
        public List<Saleman> list { get; set; }
    }
    public class Saleman {
        public string no { get; set; }
        public string name { get; set; }
    }
}
