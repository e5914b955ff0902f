/*
 * Describes one item row with codes, names, classification, type flags, prices and stock fields,
 * all as strings. Properties mix capitalised and lowercase names, such as Row beside plu, so code
 * must use the exact property in each case.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
   public class QueryItemListModel
   {
      public string Row { get; set; }
      public string Code { get; set; }
      public string Item_Id { get; set; }
      public string Item_No { get; set; }
      public string Assistant { get; set; }
      public string Name { get; set; }
      public string Short_Name { get; set; }
      public string Short_Code { get; set; }          
      public string Spec { get; set; }
      public string Unit_Id { get; set; }
      public string Unit { get; set; }
      public string Package { get; set; }
      public string Item_ClsNo { get; set; }
      public string Item_ClsName { get; set; }
      public string Item_BrdNo { get; set; }
      public string Item_BrdName { get; set; }
      public string Item_DptNo { get; set; }
      public string Item_DptName { get; set; }
      public string Bom_Type { get; set; }
      public string Code_Type { get; set; }
      public string Fresh_Type { get; set; }
      public string Price_Type { get; set; }
      public string Qty_Flag { get; set; }
      public string Reward_Type { get; set; }
      /// <summary>
      /// Org_Price and Sale_Price are both strings; compare them only after parsing, because text
      /// comparison orders "10" before "9".
      /// </summary>
      public string Org_Price { get; set; }
      public string Sale_Price { get; set; }
      public string Point { get; set; }
      public string Sale_Status { get; set; }
      public string Sale_Msg { get; set; }
    
      /// <summary>
      /// This plu is a separate property from QueryItemDataModel.plu on the containing result.
      /// </summary>
      public string plu { get; set; }
      public string new_price { get; set; }


      //额外用的字段（非服务器返回）
      public string discount_info { get; set; }


      public string is_preset_item { get; set; }
      public string is_query { get; set; }
      public string key { get; set; }
      /// <summary>
      /// Stock quantity, info and error message travel as text; parse stock_qty before arithmetic.
      /// </summary>
      public string stock_qty { get; set; }
      public string stock_info { get; set; }
      public string item_unit { get; set; }
      public string stock_error_message { get; set; }
   }
}
