/*
 * Carries a payment status reply as three string fields, none of them parsed.
 */
namespace K.Model.Responses
{
   public class PayStatusModel
   {
      public string status { get; set; }
      public string message { get; set; }
      public string can_cancel { get; set; }
   }
}
