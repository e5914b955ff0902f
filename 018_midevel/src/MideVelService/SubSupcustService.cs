/*
 * Converts a JSON array into SubSupcust rows and then into a DataTable, reached through code 35.
 * Its condition uses p_sheetid as the subject_id value.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubSupcustService : ServiceClass
    {


        public override DataTable queryData(string json)
        {
           
                List<SubSupcust> list = JsonHelper.ToObject<List<SubSupcust>>(json);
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
