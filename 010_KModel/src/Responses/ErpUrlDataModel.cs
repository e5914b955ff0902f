/*
 * Wraps a single url string in an object.
 */
namespace K.Model.Responses
{
   public class ErpUrlDataModel
    {
        public string url { get; set; }
    }
}
