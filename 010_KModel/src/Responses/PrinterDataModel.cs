/*
 * Describes printer setup: one current setting, a list of available settings and a sharing flag.
 * PrinterSettingInfo holds each setting's layout options, mostly string flags and counts, plus
 * lists of header and footer lines. Only is_share is a real bool; everything else is text that
 * callers parse.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 打印设置
    /// </summary>
   public class PrinterDataModel
   {
      /// <summary>
      /// Same type as the items in settings; nothing here ties it to any entry of that list.
      /// </summary>
      public PrinterSettingInfo current_setting { get; set; }
      public List<PrinterSettingInfo> settings { get; set; }
      public bool is_share { get; set; }
   }

   public class PrinterSettingInfo
   {
      public string id { get; set; }
      public string name { get; set; }
      public string kind { get; set; }
      public string is_print_order_no { get; set; }
      public string is_print_branch_name { get; set; }
      /// <summary>
      /// Each string in top_titles and bottom_titles is one line; neither list has an initializer,
      /// so both are null until assigned.
      /// </summary>
      public List<string> top_titles { get; set; }
      public List<string> bottom_titles { get; set; }
      public string image_url { get; set; }
      public string image_position { get; set; }
      public string type { get; set; }
      public string paper_width { get; set; }
      public string is_print_line_id { get; set; }
      public string is_print_code { get; set; }
      public string is_print_item_no { get; set; }
      public string is_name_comb_print { get; set; }
      public string is_print_org_price { get; set; }
      public string is_print_discount { get; set; }
      public string is_print_row_discount { get; set; }
      public string is_print_discount_detail { get; set; }
      public string is_print_unit { get; set; }
      /// <summary>
      /// Counts kept as strings, so parse before using them as numbers.
      /// </summary>
      public string null_row_count { get; set; }
      public string print_count { get; set; }
      public string is_first_print_goods_only { get; set; }
      public string is_print_sale_no { get; set; }
      public string is_price_qty_comb_print { get; set; }
      public string is_print_zero { get; set; }
      public string is_title_print_branch_name { get; set; }
      public string is_show_custom_header_footer { get; set; }
      public string is_custom_ticket_header_footer { get; set; }
      public string header_footer_info { get; set; }
   }


}
