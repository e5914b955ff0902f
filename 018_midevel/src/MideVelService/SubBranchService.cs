/*
 * Converts a JSON array into SubBranch rows and then into a DataTable, reached through code 27.
 * Its condition uses the p_sheetid set by ServiceFatory as the subject_id value.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubBranchService : ServiceClass
    {


        public override   DataTable queryData(string json)
        {
            List<SubBranch> list = JsonHelper.ToObject<List<SubBranch>>(json);
            
                return  ToDataTable(list);
           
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
