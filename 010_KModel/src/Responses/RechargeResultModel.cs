namespace K.Model.Responses
{
   /// <summary>
   /// Dialog reply. ok is the confirm text.
   /// </summary>
   public class RechargeResultModel
   {
      public string title { get; set; }
      public string message { get; set; }
      /// <summary>
      /// Button text, not a success flag.
      /// </summary>
      public string ok { get; set; }
      /// <summary>
      /// 取消按钮显示的文本
      /// </summary>
      public string cancel_text { get; set; }
      /// <summary>
      /// 点击行为 ok  cancel
      /// </summary>
      public string Default { get; set; }
   }
}
