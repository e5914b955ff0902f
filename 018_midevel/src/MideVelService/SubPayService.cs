/*
 * Converts a JSON array into SubPay rows and then into a DataTable, reached through codes 06 and
 * 22. Its condition uses p_sheetid as the subject_id value.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubPayService : ServiceClass
    {


        public override DataTable queryData(string json)
        {
            

                List<SubPay> list = JsonHelper.ToObject<List<SubPay>>(json);
                return ToDataTable(list);
          
        }

        public override Dictionary<string, Object> getConditionParm()
        {
            return new Dictionary<string, object>()
            {
                {"subject_id", p_sheetid},
            };
        }
    }
}
