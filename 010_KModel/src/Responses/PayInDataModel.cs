/*
 * Holds a pay-in record: payer, branch, time, trade date, totals, and detail lines as PayInModel
 * entries with line id, name, quantity and amount.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class PayInDataModel
    {
        public string payable_people { set; get; }
        public string branch { set; get; }
        public string time { set; get; }
        public string trade_date { set; get; }
        public string total_amt { set; get; }
        public string total_qty { set; get; }
        /// <summary>
        /// Null when absent. PayInRefreshDataModel reuses PayInModel for its own details.
        /// </summary>
        public List<PayInModel> details { set; get; }
        
    }

    public class PayInModel
    {
        public string line_id { set; get; }
        public string name { set; get; }
        public string qty { set; get; }
        public string amt { set; get; }
    }
}
