/*
 * Holds oupon_ids and vip_no with a list of pay_no/pay_amt pairs; the list starts null, not empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Requests
{
    public class PayParamModel
    {
        public string oupon_ids { get; set; }
        public string vip_no { get; set; }
        public List<PayDetailModel> pays {get;set;}
    }

    public class PayDetailModel
    {
        public string pay_no { get; set; }
        public string pay_amt { get; set; }
    }
}
