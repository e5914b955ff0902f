/*
 * Holds pos_code, business_code and is_proxy as three plain string properties.
 */
namespace K.Model.Responses
{
   public class PosCodeDataModel
   {
      public string pos_code { get; set; }
      public string business_code { get; set; }
      public string is_proxy { get; set; }
   }
}
