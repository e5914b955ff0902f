/*
 * Handles VoucherWord rows for code 37. queryData turns JSON into a DataTable, and addData
 * rebuilds getSqlToDic output as typed rows inside a RequestDataModel stamped with
 * MideVelParm.XLSCustNo.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class VoucherWordService : ServiceClass
    {


         
        public override DataTable queryData(string json)
        {
            List<VoucherWord> list = JsonHelper.ToObject<List<VoucherWord>>(json);
            return ToDataTable(list);
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<VoucherWord> dataList = JsonHelper.ToObject<List<VoucherWord>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            // A new RequestDataModel starts with a null param_list, so the list is created here
            // before the rows are added to it one by one as objects.
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (VoucherWord cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;
        }
    }
}
