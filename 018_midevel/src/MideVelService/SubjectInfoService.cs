/*
 * Handles SubjectInfo rows, reached through codes 05, 13, 18, 25 and 34. queryData returns rows
 * sorted by subject_type, then subject_id, then subject_level. addData wraps getSqlToDic output as
 * typed rows in a RequestDataModel. getConditionParm chooses which column to match according to
 * p_sheetno.
 */
using midevel.MideVelModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace midevel.MideVelService
{
    public class SubjectInfoService : ServiceClass
    {



        public override DataTable queryData(string json)
        {
            List<SubjectInfo> list = JsonHelper.ToObject<List<SubjectInfo>>(json);
           
            DataView dv = ToDataTable(list).DefaultView;
            // Later keys only break ties: rows of the same type are ordered by subject_id, and
            // only rows that share both type and id fall back to subject_level.
            dv.Sort = "subject_type Asc , subject_id Asc,subject_level Asc";
            
            return dv.ToTable();
            
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string ls_table = "";
            String lv_json = JsonHelper.ToJson(getSqlToDic(ls_sql, out ls_table));
            List<SubjectInfo> dataList = JsonHelper.ToObject<List<SubjectInfo>>(lv_json);

            RequestDataModel<object> param = new RequestDataModel<object>();
            param.cust_id = MideVelParm.XLSCustNo;
            param.table_name = ls_table;
            if (param.param_list == null)
            {
                param.param_list = new List<object>();
            }

            foreach (SubjectInfo cn in dataList)
            {
                param.param_list.Add(cn);
            }
            return param;
        }
        public override Dictionary<string, Object> getConditionParm()
        {

            // Code 25 matches children by their parent: with p_sheetid "1001" it yields
            // subject_parentid = "1001", while codes 05, 13, 18 and 34 yield subject_id = "1001"
            // instead.
            if (p_sheetno == "25")
            {
                return new Dictionary<string, object>()
                {
                    {"subject_parentid",  p_sheetid}
                };
            }
             else
            {
                return new Dictionary<string, object>()
                {
                    {"subject_id",  p_sheetid}
                };
            }
        }
    }
}
