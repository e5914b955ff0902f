/*
 * Generic request envelope carrying a customer id, a table name, an operation type and a list of T
 * rows.
 */
using System.Collections.Generic;

namespace midevel.MideVelModel
{
    public class RequestDataModel<T>
    {
        public string cust_id { get; set; }

        public string table_name { get; set; }
        public string oper_type { get; set; }

        public List<T> param_list { get; set; }
    }

}
