/*
 * Sends queries, existence checks, inserts and batch changes to a remote certificate CRUD service
 * as JSON POSTs, with the SQL text for each step read from the sql_env section of an INI file.
 * Before a request is built, the shared ServiceFatory.ServiceModel has to be set, because
 * GetQueryJsonStr and JsonToTable read it to add query conditions and to turn replies into a
 * DataTable. Outcome text goes to the static errormsg, which the methods overwrite as they go, so
 * callers must read it right after a call. A reply body containing a "code" field is treated as an
 * error, not as data.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace midevel.MideVelService
{
    public static class MideVelServiceDao
    {
        /// <summary>
        /// Holds the text of the latest failure, or empty after a step succeeds; it is shared
        /// across all calls, so only the most recent result survives.
        /// </summary>
        public static string errormsg = "";
        /// <summary>
        /// 基础数据查询
        /// </summary>
        /// <param name="p_sheetid"></param>
        /// <param name="p_sheetno"></param>
        /// <returns></returns>
        public static DataTable BaseQueryData(string p_sheetid,string p_sheetno)
        {
            MideVelIniFile baseIni = new MideVelIniFile(MideVelParm.BSBaseIni);
            // Base_Count caps the sheet number, which must be numeric text: with Base_Count 10,
            // p_sheetno "12" is rejected before any request while "04" goes on.
            int base_num = Convert.ToInt32((baseIni.ReadString("sql_env", "Base_Count","0")));
            if (base_num <= 0 || (Convert.ToInt64(p_sheetno) > base_num)) {
                errormsg = "读取数据[Base_Count]异常,请检查文件是否完整！";
                return null;
            }
            DataTable dt = null;
            //获取基础数据参数
            String querySqlStr = baseIni.ReadString("sql_env", "Base_" + p_sheetno, "");
            // With branch flag "1" the key gets an "01" prefix, so p_sheetno "04" reads Base_0104
            // instead of Base_04.
            if (MideVelParm.BranchSysFlag == "1") {
                querySqlStr = baseIni.ReadString("sql_env", "Base_01"+p_sheetno, "");
            }
            if (querySqlStr.Length <= 0) {
                errormsg = "查询数据[Base_]" + p_sheetno + "异常,请检查文件是否完整！";
                return null;
            }

            String Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/query";
            // Set before GetQueryJsonStr, which reads this model's condition parameters, and
            // before JsonToTable, which uses the same model to parse the reply.
            ServiceFatory.ServiceModel = ServiceFatory.GetService(p_sheetid,p_sheetno);
            String strData = GetQueryJsonStr("query", querySqlStr);
            try
            {
                errormsg = "";
                RequestHelper req = new RequestHelper();
                MideVelLog.WriteLog("查询数据[Base_" + p_sheetno + "] 请求地址:" + Url,"",null);
                MideVelLog.WriteLog("查询数据[Base_" + p_sheetno + "] 加密参数:" + strData.ToString(),"",null);
                string returnstr = req.SendDataByPost(Url, strData, "Post", "application/json", "application/json", 20000);
                // Every backslash is removed before the reply is logged, checked for an error code
                // or parsed.
                returnstr = returnstr.ToString().Replace("\\", "");
                MideVelLog.WriteLog("查询数据[Base_" + p_sheetno + "] 返回:" + returnstr.ToString(),"",null);
                // An empty or literal "null" reply leaves dt null with errormsg empty, so the
                // caller can tell no data from a failure only through errormsg.
                if (returnstr.ToString() != "" && returnstr.ToString() != "null")
                {
                    if (returnstr.Contains("\"code\":"))
                    {
                        errormsg = returnstr;
                    }
                    else
                    {
                        dt = JsonToTable(returnstr.ToString());
                    }
                }
            }
            catch (Exception ee)
            {
                dt = null;
                errormsg = "查询数据异常" + ee.Message;
                MideVelLog.WriteLog("查询数据[Base_" + p_sheetno + "] 返回:" + errormsg,"",null);
            }
            return dt;

        }

        /// <summary>
        /// 基础数据检查
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int BaseCheckData(string num)
        {
            // The check query asks for one row, so the count is normally 0 for no match or 1 for a
            // match; -1 means the Check_ key is missing or the request failed.
            int cInt = 0;
            //获取基础数据参数
            MideVelIniFile baseIni = new MideVelIniFile(MideVelParm.BSBaseIni);
            string querySqlStr = baseIni.ReadString("sql_env", "Check_" + num, "");
            if (MideVelParm.BranchSysFlag == "1") {
                querySqlStr = baseIni.ReadString("sql_env", "Check_01" + num, "");
            }
            if (querySqlStr.Length <= 0) {
                errormsg = "检查数据[Check_" + num + "]异常,请检查文件是否完整！";
                return -1;
            }
            String Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/query";

            // This method does not set ServiceFatory.ServiceModel, so the caller must already have
            // set the model that the request builder and JsonToTable use.
            String strData = GetQueryJsonStr("check", querySqlStr);
            try
            {
                RequestHelper req = new RequestHelper();
                string returnstr = req.SendDataByPost(Url, strData, "Post", "application/json", "application/json", 20000);
                returnstr = returnstr.ToString().Replace("\\", "");

                DataTable dt = JsonToTable(returnstr.ToString());
                if (dt != null)
                {
                    cInt = dt.Rows.Count;
                }
                MideVelLog.WriteLog("检查数据[Check_" + num + "]返回:" + cInt.ToString(), "", null);
                return cInt;
            }
            catch (Exception ee)
            {
                errormsg = "检查数据[Check_" + num + "]返回异常:" + ee.Message;
                MideVelLog.WriteLog("检查数据[Check_" + num + "]返回异常:" + ee.Message, "", null);
                return -1;
            }

        }

        /// <summary>
        /// 基础数据插入
        /// </summary>
        public static string BaseInsertData()
        {
            string sqlstr = "";
            long num = 0;
            long i = 0;
            //获取基础数据参数
            MideVelIniFile baseIni = new MideVelIniFile(MideVelParm.BSBaseIni);
            // Add_Count gives how many Add_NN keys to walk, starting at Add_01.
            num = Convert.ToInt64(baseIni.ReadString("sql_env", "Add_Count", "0"));

            if (num <= 0) {
                errormsg = "读取数据[Add_Count]异常,请检查文件是否完整！";
                return errormsg;
            }
            String Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/save";

            for (i = 1; i <= num; i++)
            {
                // The index is formatted with two digits: i = 3 reads Add_03, or Add_0103 with
                // branch flag "1"; an empty entry stops the whole run at that index.
                sqlstr = baseIni.ReadString("sql_env", "Add_" + i.ToString("00"), "");
                if (MideVelParm.BranchSysFlag == "1") {
                    sqlstr = baseIni.ReadString("sql_env", "Add_01" + i.ToString("00"), "");
                }
                if (sqlstr.Length <= 0)
                {
                    errormsg = "添加数据[Add_" + i.ToString("00") + "]异常,请检查文件是否完整！";
                    return errormsg;
                }
                // Maps the Add index to the sheet number the service factory is asked for: index
                // 01 uses sheet 37, 07 uses 04, and indexes past 08 keep their own text.
                string p_sheetno = i.ToString("00");
                if (i.ToString("00") == "01") { p_sheetno = "37"; }//现金折扣方案
                if (i.ToString("00") == "02") { p_sheetno = "11"; }//客户档案
                if (i.ToString("00") == "03") { p_sheetno = "12"; }//供应商档案
                if (i.ToString("00") == "04") { p_sheetno = "01"; }//仓库
                if (i.ToString("00") == "05") { p_sheetno = "05"; }//职员档案
                if (i.ToString("00") == "06") { p_sheetno = "07"; }//部门档案
                if (i.ToString("00") == "07") { p_sheetno = "04"; }//货品档案
                if (i.ToString("00") == "08") { p_sheetno = "03"; }//货品类型
                // Set before BaseCheckData, which builds its request and parses its reply through
                // this model.
                ServiceFatory.ServiceModel = ServiceFatory.GetService("", p_sheetno);
                // Only a zero count posts the insert; a found row (1) or a failed check (-1) skips
                // this index and the loop moves on.
                if (BaseCheckData(i.ToString("00")) == 0)//正常新增
                {
                    // addData turns the INSERT text into a request model, which is serialised as
                    // the save body.
                    string prejson = JsonHelper.ToJson(ServiceFatory.ServiceModel.addData(sqlstr));
                    try
                    {
                        MideVelLog.WriteLog("添加数据[Add_" + i.ToString("00") + "]传入参数:" + prejson.ToString(), "", null);
                        RequestHelper req = new RequestHelper();
                        string returnstr = req.SendDataByPost(Url, prejson, "Post", "application/json", "application/json", 20000);
                        MideVelLog.WriteLog("添加数据[Add_" + i.ToString("00") + "]返回:" + returnstr.ToString(), "", null);
                        // A reply carrying a "code" field is an error body, as in BaseQueryData:
                        // it is returned whole and stops the run.
                        if (returnstr.Replace("\\", "").Contains("\"code\":")) { errormsg = returnstr; return errormsg; }
                        errormsg = "";

                    }
                    catch (Exception ee)
                    {
                        errormsg = "插入数据异常" + ee.Message;
                        return errormsg;
                    }

                }
            }
            // After the loop the result is whatever errormsg last held: empty after a successful
            // save, or the text a failed check on a later index left behind.
            return errormsg;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="type"></param>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static string GetQueryJsonStr(string type, string strsql)
        {
            // IndexOf is case-sensitive, so the SQL must use upper-case FROM; otherwise errormsg
            // is set and an empty body is returned.
            int s = strsql.IndexOf("FROM");
            if (s < 0)
            {
                errormsg = "查询数据[Base_" + ServiceFatory.ServiceModel.p_sheetno + "] 请求参数异常,请检查文件是否完整！";
                return "";
            }
            // The first word after FROM becomes the lower-cased table name: "SELECT a FROM T_Item
            // WHERE x" gives " T_Item WHERE x", trimmed and split to "t_item".
            string tablename = strsql.Substring((s + 4), (strsql.Length - (s + 4))).TrimStart(' ').Split(' ')[0].ToLower();
            Dictionary<string, object> conditionparm = new Dictionary<string, object>() { { "table_name", tablename }, { "branch_code", MideVelParm.BranchNo } };
            // cust_id is sent only when the version setting is "XLS"; table_name and branch_code
            // are always sent.
            if (MideVelParm.VsersionSet == "XLS") {
                conditionparm.Add("cust_id", MideVelParm.XLSCustNo);
            }
            // Check requests carry no model conditions; for queries, entries whose value is "%"
            // are left out.
            if (type != "check")
            {
                foreach (var item in ServiceFatory.ServiceModel.getConditionParm())
                {
                    if (item.Value.ToString() != "%")
                    {
                        conditionparm.Add(item.Key, item.Value);
                    }
                }
            }
            // A query asks for up to 100000 rows on page 1, a check for a single row.
            int rows = 100000;
            if (type == "check") { rows = 1; }
            return JsonHelper.ToJson(new Dictionary<string, object>() { { "page", 1 }, { "params", conditionparm }, { "rows", rows } });
        }


        public static DataTable JsonToTable(String json)
        {
            // The result depends on which model the last GetService assignment set.
            return ServiceFatory.ServiceModel.queryData(json);
        }


        //批量上传
        public static string BaseUpdateData(List<MideVelModel.RequestDataModel<object>> PreList)
        {
            string Url = "";
            //遍历结果集
            foreach (var data in PreList)
            {
                // Entries without cust_id are skipped and never sent.
                if (data.cust_id == null) { continue; }
                // oper_type picks the endpoint: "update", "add" or "delete".
                string preJsonStr = data.oper_type.ToString();
                string prejson = JsonHelper.ToJson(data);
                if (preJsonStr == "update")
                {
                    Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/update";
                }
                else if (preJsonStr == "add")
                {
                    Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/save";
                }
                else if (preJsonStr == "delete")
                {
                    Url = MideVelParm.XLSUrl + "/open/api/certificate/curd/delete";
                }
                // The first failed post stops the batch and returns its error; entries sent before
                // it are not undone.
                if (DoPost(Url, prejson)<0)
                {
                    return errormsg;
                }
            }
            return errormsg;
        }
        //添加http请求
        public static int DoPost(string url, string json)
        {
            // Returns 1 on success with errormsg cleared, or -1 on any failure with errormsg
            // holding the reason.
            try
            {
                string oterror = "";
                //写日志记录输入
                MideVelLog.WriteLog("请求地址:" + url, "", null);
                MideVelLog.WriteLog("请求参数:" + json, "", null);
                // Failure is reported through oterror rather than the return value; a reply
                // carrying a "code" field is an error body, as in BaseQueryData, and becomes
                // oterror. An empty oterror counts as success.
                string rets = RequestHelper.HttpByC_Other("POST", url, "application/json", 90000, json, ref oterror);
                MideVelLog.WriteLog("请求结果:" + rets, "", null);
                if (oterror == "" && rets.Replace("\\", "").Contains("\"code\":")) { oterror = rets; }
                if (oterror != "")
                {
                    errormsg = "操作失败：" + oterror;
                    MideVelLog.WriteLog(errormsg, "", null);
                    return -1;
                }
                else
                {
                    errormsg = "";
                    return 1;
                }
            }
            catch (Exception ee)
            {
                errormsg = "操作失败：" + ee.Message;
                MideVelLog.WriteLog("请求异常:" + ee.Message, "", null);
                return -1;
            }
        }
    }
}
