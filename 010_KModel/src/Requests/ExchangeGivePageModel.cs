/*
 * Holds token, scene and operate strings; all stay null until assigned.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    public class ExchangeGivePageModel
    {
        public string token { get; set; }
        public string scene { get; set; }
        public string operate { get; set; }
    }
}
