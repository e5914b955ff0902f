/*
 * Wraps one string, state, read by name from an inventory exit response.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class InventoryExitModel
    {
        public string state { set; get; }
    }
}
