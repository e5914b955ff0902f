/*
 * Holds id, type and cmd strings plus an untyped data object as payload.
 */
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class SocketData
    {
        public string id { get; set; }
        public string type { get; set; }
        public string cmd { get; set; }
        public  object data{get;set;}
    }
}
