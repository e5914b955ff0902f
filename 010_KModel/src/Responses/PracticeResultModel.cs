/*
 * Carries a single string field, Is_Practice, with no parsing.
 */
namespace K.Model.Responses
{
   public class PracticeResultModel
   {
      public string Is_Practice { get; set; }
   }
}
