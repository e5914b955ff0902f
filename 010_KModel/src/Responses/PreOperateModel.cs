/*
 * Carries two message strings, change_msg and show_msg, with no logic.
 */
namespace K.Model.Responses
{
   public class PreOperateModel
   {
      public string change_msg { get; set; }
      public string show_msg { get; set; }
   }
}
