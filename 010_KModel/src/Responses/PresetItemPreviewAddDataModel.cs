/*
 * Declares three separate shapes: level state for a preset add preview, a class level node, and a
 * preview item row. Every field is a string, including levels and prices, so comparing
 * current_level with max_level needs parsing first, since text order puts 10 before 9.
 */
namespace K.Model.Responses
{
   public class PresetItemPreviewAddDataModel
   {
      public string is_preset_item_secondary { get; set; }
      public string preset_item_no { get; set; }
      public string max_level { get; set; }
      public string current_level { get; set; }
   }

   public class LevelInfo
   {
      public string cls_no { get; set; }
      public string cls_name { get; set; }
      public string higher_cls_no { get; set; }
      public string is_select { get; set; }
      /// <summary>
      /// Typed as a single string, not a collection.
      /// </summary>
      public string list { get; set; }
      public string can_edit { get; set; }
   }

   public class PresetPriviewItemInfo
   {
      public string row { get; set; }
      public string name { get; set; }
      public string code { get; set; }
      public string short_code { get; set; }
      public string sale_price { get; set; }
      public string unit { get; set; }
      public string item_no { get; set; }
      public string package { get; set; }
      public string spec { get; set; }
      public string key { get; set; }
   }
}
