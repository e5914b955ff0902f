/*
 * Converts a JSON array into Voucher rows and returns them as a DataTable; ServiceFatory sends
 * code 02 here.
 */
using midevel.MideVelModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class VoucherService : ServiceClass
    {

        

        public override DataTable queryData(string json)
        {
            List<Voucher> list = JsonHelper.ToObject<List<Voucher>>(json);
            return ToDataTable(list);
        }
       
    }
}
