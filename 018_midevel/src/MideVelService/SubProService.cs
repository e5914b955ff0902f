/*
 * Handles SubPro rows for code 07. queryData turns JSON into a DataTable. addData rebinds
 * getSqlToDic output as typed rows in a RequestDataModel stamped with MideVelParm.XLSCustNo and
 * with the table name getSqlToDic reports. getConditionParm matches subject_id against p_sheetid.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubProService : ServiceClass
    {



        public override DataTable queryData(string json)
        {
            
            
                List<SubPro> list = JsonHelper.ToObject<List<SubPro>>(json);
              
                return ToDataTable(list);
          
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            // The dictionary result is serialized and read back as JSON so it can be rebound as a
            // typed SubPro list before each row is added to param_list as an object.
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SubPro> dataList = JsonHelper.ToObject<List<SubPro>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SubPro cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;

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
