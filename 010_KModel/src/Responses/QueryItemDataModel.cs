/*
 * Holds item search results as a plu string with a list of QueryItemListModel rows.
 * QueryKindPreItemDataModel inherits both fields and adds class entries, while
 * QueryItemPluResultModel is a separate flat shape.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class QueryItemDataModel
   {
      public string plu { get; set; }
      public List<QueryItemListModel> list { get; set; }
   }

   public class QueryItemPluResultModel
   {
      public string Amt { get; set; }
      public string Code { get; set; }
      public string Name { get; set; }
      public string Qty { get; set; }
      public string Sale_Price { get; set; }
   }

   public class QueryKindPreItemDataModel : QueryItemDataModel
   {
      /// <summary>
      /// Added on top of the inherited plu and list.
      /// </summary>
      public List<QueryItemClsListModel> item_cls { get; set; }
   }

   public class QueryItemClsListModel
   {
      public string item_clsno { get; set; }
      public string row { get; set; }
      public string item_clsname { get; set; }
      public string is_preset_item { get; set; }
   }
}
