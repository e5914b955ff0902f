/*
 * Pairs a printer name with a template, both plain strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   /// <summary>
   /// 打印机名
   /// </summary>
   public class PrinterNameDataModel
   {
      public string name { get; set; }
      public string template { get; set; }
   }
}
