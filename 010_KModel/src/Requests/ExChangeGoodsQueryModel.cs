/*
 * Holds token, operate and code strings; none has a default value.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    public class ExChangeGoodsQueryModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string code { get; set; }
    }
}
