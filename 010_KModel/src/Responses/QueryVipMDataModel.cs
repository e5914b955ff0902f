/*
 * Holds a member search result: IC card state, a total count, a quick-identify string and the
 * matched members. total_count is an int, while every member field is a string. Each
 * QueryVipMListModel carries identity, balances, coupon count, and validation and refund messages
 * for one member.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class QueryVipMDataModel
    {
      /// <summary>
      /// The property and its type share the lowercase name ic_card_info; the type is the nested
      /// class declared below.
      /// </summary>
      public ic_card_info ic_card_info { get; set; }
      /// <summary>
      /// The only numeric field in this result; it is separate from the vips list, and nothing here
      /// makes it equal vips.Count.
      /// </summary>
      public int total_count { get; set; }
      public string vip_quick_identify { get; set; }
      public List<QueryVipMListModel> vips { get; set; }
    }

    public class QueryVipMListModel
    {
      public string line_id { get; set; }
      public string vip_no { get; set; }
      public string category_no { get; set; }
      public string available_credit_limit { get; set; }
      public string category_name { get; set; }
      public string telephone { get; set; }
      public string name { get; set; }
      public string real_name { get; set; }
      public string birthday { get; set; }
      public string sex { get; set; }
      public string id_card { get; set; }
      public string real_id_card { get; set; }
      public string memo { get; set; }
      public string card_number { get; set; }
      public string balance { get; set; }
      public string e_balance { get; set; }
      public string preferential { get; set; }
      public string integral { get; set; }
      public string is_shopping_card { get; set; }
      public string account_balance { get; set; }
      public string coupon_num { get; set; }
      public string gift_amount { get; set; }
      public string user_id { get; set; }
      public string recharge_balance { get; set; }
      public string vip_name { get; set; }
      public string is_iccard { get; set; }
      public string preferential_ext { get; set; }
      public string status_desc { get; set; }
      public string show_modify { get; set; }
      /// <summary>
      /// The validate, card-open and refund message fields are plain text with no link to the
      /// status fields in this class.
      /// </summary>
      public string swipe_manual_validate_message { get; set; }
      public string vip_refund_card_validate_message { get; set; }
      public string if_made_card { get; set; }
      public string open_card_error_message { get; set; }
      public string refund_vip { get; set; }
      public string refund_msg { get; set; }
      public string refund_e_balance { get; set; }
      public string refund_recharge_balance { get; set; }
    }

    public class ic_card_info
    {
      /// <summary>
      /// All three IC card fields are strings, including ic_sys_money.
      /// </summary>
      public string has_card_change { get; set; }
      public string ic_sys_money { get; set; }
      public string notify_msg { get; set; }
    }
}
