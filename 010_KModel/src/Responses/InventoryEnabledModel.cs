/*
 * Wraps one string, enabled, read by name from an inventory-related JSON response.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class InventoryEnabledModel
    {
        public string enabled { set; get; }
    }
}
