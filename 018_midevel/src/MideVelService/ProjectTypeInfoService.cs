/*
 * Does the same conversions as ProjectInfoService for ProjectTypeInfo records: queryData turns a
 * JSON reply into a DataTable and addData turns INSERT text into a save request. Without a
 * getConditionParm override, the base returns no filters, so queries carry only the base fields
 * that GetQueryJsonStr adds.
 */
using midevel.MideVelModel;
using System.Collections.Generic;
using System.Data;

namespace midevel.MideVelService
{
    public class ProjectTypeInfoService:ServiceClass
    {
        public override DataTable queryData(string json)
        {
            
                List<ProjectTypeInfo> data = JsonHelper.ToObject<List<ProjectTypeInfo>>(json);
                return ToDataTable(data);
            
        }

        public override RequestDataModel<object> addData(string ls_sql)
        {
            string table_name;
            List<ProjectTypeInfo> data_list = JsonHelper.ToObject<List<ProjectTypeInfo>>(JsonHelper.ToJson(getSqlToDic(ls_sql, out table_name)));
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
    }
}
