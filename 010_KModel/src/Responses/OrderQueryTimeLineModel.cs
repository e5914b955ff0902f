/*
 * Holds a list of TimeLineModel id and name pairs read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class OrderQueryTimeLineModel
    {
        public List<TimeLineModel> list { set; get; }
    }

    public class TimeLineModel
    {
        public string id { set; get; }
        public string name { set; get; }
    }
}
