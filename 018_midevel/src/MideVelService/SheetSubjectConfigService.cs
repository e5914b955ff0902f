/*
 * Handles SheetSubjectConfig rows, reached through codes 04, 24 and 26. queryData converts a JSON
 * array to typed rows and then to a DataTable. addData builds a RequestDataModel stamped with
 * MideVelParm.XLSCustNo. getConditionParm matches sheet_id against the stored p_sheetid.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SheetSubjectConfigService : ServiceClass
    {



        public override DataTable queryData(string json)
        {
            List<SheetSubjectConfig> list = JsonHelper.ToObject<List<SheetSubjectConfig>>(json);
            return ToDataTable(list);
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            // The dictionary from getSqlToDic, whose out parameter also yields the table name, is
            // serialized and read back as JSON so it can be rebound as typed SheetSubjectConfig
            // rows.
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SheetSubjectConfig> dataList = JsonHelper.ToObject<List<SheetSubjectConfig>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SheetSubjectConfig cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;
        }
        public override Dictionary<string, Object> getConditionParm()
        {
            return new Dictionary<string, object>()
            {
                {"sheet_id",  p_sheetid}
            };
        }
    }
}
