/*
 * Pairs an amount and an order_id, both kept as strings.
 */
namespace K.Model.Responses
{
   public class PreUnionPayDataModel
   {
      public string amount { get; set; }
      public string order_id { get; set; }
   }
}
