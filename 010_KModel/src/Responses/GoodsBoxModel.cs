/*
 * Lists boxes, each with a number, name, weight and specs as strings. box_list is null unless it
 * is set.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class GoodsBoxModel
    {
        public List<BoxModel> box_list { get; set; }
    }

    public class BoxModel
    {
        public string box_no { get; set; }
        public string name { get; set; }
        public string weight { get; set; }
        public string specs { get; set; }
    }
}
