/*
 * Holds refreshed pay-in totals and detail lines.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class PayInRefreshDataModel
    {
        /// <summary>
        /// Creates details up front so it is empty, not null, when the response omits it.
        /// </summary>
        public PayInRefreshDataModel()
        {
            this.details = new List<PayInModel>();
        }
        public string total_amt { get; set; }
        public string total_qty { set; get; }
        public List<PayInModel> details { set; get; }
    }
}
