/*
 * One line item in QueryDetailDataModel.list: name, quantity, unit and price, all strings.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class QueryDetailListModel
   {
      public string goods_name { get; set; }
      public string goods_num { get; set; }
      public string goods_unit { get; set; }
      public string goods_price { get; set; }
   }
}
