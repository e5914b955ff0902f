/*
 * Handles SubjectType rows for codes 12 and 38. queryData turns JSON into a DataTable without
 * reordering. addData rebinds getSqlToDic output as typed rows in a RequestDataModel.
 * getConditionParm fixes is_active to 'y', so p_sheetid plays no part in the condition.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubjectTypeService : ServiceClass
    {



        public override DataTable queryData(string json)
        {
           
                List<SubjectType> list = JsonHelper.ToObject<List<SubjectType>>(json);
                return ToDataTable(list);
          
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            // getSqlToDic's result, together with the table name from its out parameter, is
            // serialized and read back as JSON so it can be rebound as typed SubjectType rows.
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SubjectType> dataList = JsonHelper.ToObject<List<SubjectType>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SubjectType cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;
        }

        public override Dictionary<string, Object> getConditionParm()
        {
            return new Dictionary<string, object>()
                 {
                     {"is_active", 'y'},
                 };
        }
    }
}
