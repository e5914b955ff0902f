/*
 * Holds one item's master data as read from JSON: codes and their types, brand, class, department,
 * supplier and merchant references, names, unit, status, and prices including six vip_price tiers.
 * Every field is a string, so prices and flags must be parsed by the caller. Any key missing from
 * the response leaves its property null.
 */
namespace K.Model.Responses
{
    public class ItemOtherDataModel
    {
        public string assistant { set; get; }
        public string bom_type { set; get; }
        public string code { set; get; }
        public string code_type { set; get; }
        public string fresh_type { set; get; }
        public string item_brdname { set; get; }
        public string item_brdno { set; get; }
        public string item_clsname { set; get; }
        public string item_clsno { set; get; }
        public string item_dptname { set; get; }
        public string item_dptno { set; get; }
        public string item_id { set; get; }
        public string item_no { set; get; }
        public string item_supid { set; get; }
        public string item_supno { set; get; }
        public string item_supname { set; get; }
        public string item_merchantno { set; get; }
        public string item_merchantid { set; get; }
        public string item_merchantname { set; get; }
        public string name { set; get; }
        public string org_price { set; get; }
        public string package { set; get; }
        public string point { set; get; }
        public string price_type { set; get; }
        public string qty_flag { set; get; }
        public string reward_type { set; get; }
        public string sale_price { set; get; }
        public string short_name { set; get; }
        public string spec { set; get; }
        public string status { set; get; }
        public string sync_id { set; get; }
        public string unit { set; get; }
        public string unit_id { set; get; }
        /// <summary>
        /// Each of the six vip_price tiers is its own property rather than a list entry. Adding a
        /// tier means adding a property, and its JSON key must match the new name.
        /// </summary>
        public string vip_price1 { set; get; }
        public string vip_price2 { set; get; }
        public string vip_price3 { set; get; }
        public string vip_price4 { set; get; }
        public string vip_price5 { set; get; }
        public string vip_price6 { set; get; }
        public string sale_no { set; get; }
        /// <summary>
        /// A string, not a bool, so checks on it compare text.
        /// </summary>
        public string can_input_saleman { set; get; }
    }
}
