/*
 * Converts a JSON array into SubCls rows and then into a DataTable, reached through codes 08 and
 * 20. Its condition uses p_sheetid as the subject_id value.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubClsService : ServiceClass
    {


        public override  DataTable queryData(string json)
        {
            List<SubCls> list = JsonHelper.ToObject<List<SubCls>>(json);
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
