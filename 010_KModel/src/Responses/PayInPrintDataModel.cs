/*
 * Holds the print lines for a pay-in slip. Each PayInPrintModel gives a character count, describe
 * type, alignment, font, key and value text, type and weight, all as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class PayInPrintDataModel
    {
        public List<PayInPrintModel> prints {set;get;}
    }
    
    public class PayInPrintModel
    {
        public string char_count { set; get; }
        public string describe_type { set; get; }
        public string text_align { set; get; }
        public string text_font { set; get; }
        public string text_key { set; get; }
        public string text_value { set; get; }
        public string type { set; get; }
        public string weight { set; get; }
    }
}
