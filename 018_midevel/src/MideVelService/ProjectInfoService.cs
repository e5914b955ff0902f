/*
 * Maps ProjectInfo records for the request layer: queryData deserialises a JSON reply into a
 * ProjectInfo list and builds a DataTable from its properties, while addData parses INSERT text
 * into rows, converts them to ProjectInfo through a JSON round trip and wraps them in a request
 * with XLSCustNo as cust_id and the parsed table name.
 */
using System.Collections.Generic;
using System.Data;
using midevel.MideVelModel;

namespace midevel.MideVelService
{
    public class ProjectInfoService:ServiceClass
    {
        public override DataTable queryData(string json)
        {
            List<ProjectInfo> data =JsonHelper.ToObject<List<ProjectInfo>>(json);
            return ToDataTable(data);
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string table_name;
            List<ProjectInfo> data_list = JsonHelper.ToObject<List<ProjectInfo>>(JsonHelper.ToJson(getSqlToDic(ls_sql, out table_name)));
            RequestDataModel<object> pre = new RequestDataModel<object>();
            pre.cust_id = MideVelParm.XLSCustNo;
            pre.table_name = table_name;
            if (pre.param_list == null)
            {
                pre.param_list = new List<object>();
            }
            foreach (var item in data_list)
            {
                pre.param_list.Add(item);
            }
            return pre;
        }

        public override Dictionary<string, object> getConditionParm()
        {
            // The filter depends on the sheet number: 17 sends project_type "04", 28 and 36 send
            // p_sheetid as project_type, 29 sends "05", and any other sends p_sheetid as jxc_id.
            if (p_sheetno == "17")
            {
                return new Dictionary<string, object>() { { "project_type","04"} };
            }else if (p_sheetno == "28"|| p_sheetno == "36")
            {
                return new Dictionary<string, object>() { { "project_type", p_sheetid } };
            }
            else if (p_sheetno == "29")
            {
                return new Dictionary<string, object>() { { "project_type", "05"} };
            }
            else
            {
                return new Dictionary<string, object>() { { "jxc_id", p_sheetid } };
            }
        }
    }
}
