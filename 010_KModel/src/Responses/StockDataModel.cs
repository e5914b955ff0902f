/*
 * Holds stock quantity, unit, info and auth name/type as strings; quantity is not numeric here.
 */
using Newtonsoft.Json;
namespace K.Model.Responses
{
    public class StockDataModel
    {
        public string stock_qty { get; set; }
        public string item_unit { get; set; }
        public string stock_info { get; set; }
        public string auth_name { get; set; }
        public string auth_type { get; set; }
    }
}
