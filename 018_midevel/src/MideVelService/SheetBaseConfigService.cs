/*
 * Handles SheetBaseConfig rows, reached through codes 03 and 23. queryData binds a JSON array to
 * typed rows and returns them as a DataTable. addData turns a SQL string into a RequestDataModel
 * stamped with MideVelParm.XLSCustNo. getConditionParm matches sheet_id against the p_sheetid that
 * ServiceFatory stored.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SheetBaseConfigService : ServiceClass
    {


        public override DataTable queryData(string json)
        {
            List<SheetBaseConfig> list = JsonHelper.ToObject<List<SheetBaseConfig>>(json);
            return ToDataTable(list);
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            // getSqlToDic also reports the table name through its out parameter; its result is
            // serialized to JSON and read back so it can be rebound as typed SheetBaseConfig rows.
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SheetBaseConfig> dataList = JsonHelper.ToObject<List<SheetBaseConfig>>(lv_json);

            RequestDataModel <object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SheetBaseConfig cn in dataList)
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
