/*
 * Holds preset settings as eight strings; flags such as is_sale_preset stay text, so callers must
 * compare their values themselves rather than test a bool.
 */
namespace K.Model.Responses
{
   public class PreSettingModel
   {
      public string preset_item_scope_disable { get; set; }
      public string is_preset_item_secondary { get; set; }
      public string is_fresh_preset_disable { get; set; }
      public string label_column { get; set; }
      public string preset_item_scope { get; set; }
      public string is_input_search { get; set; }
      public string is_fresh_preset { get; set; }
      public string is_sale_preset { get; set; }
   }
}
