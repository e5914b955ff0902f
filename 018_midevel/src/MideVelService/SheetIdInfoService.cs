/*
 * Handles SheetIdInfo rows for code 01. queryData binds the JSON to typed rows, converts them to a
 * DataTable and returns a copy ordered by ascending sequence. addData rebinds getSqlToDic's output
 * as typed rows inside a RequestDataModel. getConditionParm always asks for is_active = "y", so,
 * unlike most services here, it does not use p_sheetid.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SheetIdInfoService : ServiceClass
    {



        public override DataTable queryData(string json)
        {
           
           
                List<SheetIdInfo> list = JsonHelper.ToObject<List<SheetIdInfo>>(json);
             

                // Sorting goes through the table's DefaultView, and ToTable then copies the rows
                // out in view order; for example, sequences 3, 1, 2 come back as 1, 2, 3.
                DataView dv= ToDataTable(list).DefaultView;
                dv.Sort = "sequence Asc";
               
                return dv.ToTable();
          
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SheetIdInfo> dataList = JsonHelper.ToObject<List<SheetIdInfo>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SheetIdInfo cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;
        }

        public override Dictionary<string, Object> getConditionParm()
        {
            return new Dictionary<string, object>()
            {
                {"is_active", "y"}
            };
        }
    }
}
