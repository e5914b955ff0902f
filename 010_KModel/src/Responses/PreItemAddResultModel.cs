/*
 * Wraps a single string field named changed; callers interpret its text.
 */
namespace K.Model.Responses
{
   public class PreItemAddResultModel
   {
      public string changed { get; set; }
   }
}
