/*
 * Types prints as object, so readers must cast or inspect it before use.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class PrintDataModel
   {
      public object prints { get; set; }
   }
}
