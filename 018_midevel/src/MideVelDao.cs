using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using midevel.MideVelModel;
using midevel.MideVelService;

namespace midevel
{
    /// <summary>
    /// Data of the mapping and voucher-rule pages. The XLS/HMY versions read and write the
    /// cloud-config API (MideVelServiceDao: the [sql_env] Base_NN query names the table, NN picks
    /// the row handler); the other versions run the same Base_NN text and the pages' SQL on SQL
    /// Server (SeverNameSet/DatabaseSet). Get* return null and set err when the read fails.
    /// </summary>
    public static class MideVelDao
    {
        private static bool Cloud => MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY";

        public static DataTable GetProjectTypeList(ref string err) { return Query("%", "11", ref err); }

        public static DataTable GetProjectListByType(ref string err) { return Query("%", "10", ref err); }

        public static DataTable GetAllProjectList(ref string err) { return Query("%", "16", ref err); }

        public static DataTable GetSheetBaseConfig(string id, string no, ref string err) { return Query(id, no, ref err); }

        public static DataTable GetSheetTypeList(ref string err) { return Query("%", "01", ref err); }

        public static DataTable GetSheetMasterConfig(string sheetId, ref string err) { return Query(sheetId, "03", ref err); }

        public static DataTable GetSheetDetailConfig(string sheetId, ref string err) { return Query(sheetId, "04", ref err); }

        private static DataTable Query(string id, string no, ref string err)
        {
            err = "";
            if (Cloud)
            {
                DataTable dt = MideVelServiceDao.BaseQueryData(id, no);
                err = MideVelServiceDao.errormsg;
                return dt;
            }
            try
            {
                MideVelIniFile baseIni = new MideVelIniFile(MideVelParm.BSBaseIni);
                string sql = baseIni.ReadString("sql_env", (MideVelParm.BranchSysFlag == "1" ? "Base_01" : "Base_") + no, "");
                DataTable dt = new DataTable();
                using (SqlDataAdapter da = new SqlDataAdapter(sql, ConnectionString()))
                {
                    da.Fill(dt);
                }
                // The same row filter the cloud handler sends as query conditions ("%" = all).
                foreach (KeyValuePair<string, object> c in ServiceFatory.GetService(id, no).getConditionParm())
                {
                    if (c.Value.ToString() == "%" || !dt.Columns.Contains(c.Key)) { continue; }
                    DataRow[] rows = dt.AsEnumerable().Where(r => Convert.ToString(r[c.Key]).Trim() == c.Value.ToString()).ToArray();
                    dt = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();
                }
                return dt;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                MideVelLog.WriteLog("查询数据[Base_" + no + "]异常:" + ex.Message, "", null);
                return null;
            }
        }

        /// <summary>Saves the pages' changes: the request list to the cloud, else the SQL text.</summary>
        public static bool Updata(string sql, ref string err, List<RequestDataModel<object>> list)
        {
            if (Cloud)
            {
                err = MideVelServiceDao.BaseUpdateData(list);
                return err == "";
            }
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString()))
                {
                    conn.Open();
                    using (SqlTransaction tran = conn.BeginTransaction())
                    using (SqlCommand cmd = new SqlCommand(sql, conn, tran))
                    {
                        cmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                }
                err = "";
                return true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                MideVelLog.WriteLog("保存数据异常:" + ex.Message, "", null);
                return false;
            }
        }

        /// <summary>Copies the voucher rows into the Yonyou V8 database table named by dt.TableName; "" = ok.</summary>
        public static string UpadteToDatabase(DataTable dt)
        {
            try
            {
                using (SqlBulkCopy copy = new SqlBulkCopy(ConnectionString()))
                {
                    copy.DestinationTableName = dt.TableName;
                    copy.WriteToServer(dt);
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Refreshes the T+ app key, secret, open token and address for an organisation. The
        /// token service is not part of this program and no address for it is configured, so
        /// the refresh is refused and nothing is posted.
        /// </summary>
        public static bool GetYongyToken(string oper, string system, string origId, ref string appkey, ref string appsecret,
            ref string openToken, ref string url, ref string err)
        {
            err = "T+ 令牌刷新失败：未配置令牌服务！";
            return false;
        }

        private static string ConnectionString()
        {
            return "Data Source=" + MideVelParm.SeverNameSet + ";Initial Catalog=" + MideVelParm.DatabaseSet + ";Integrated Security=True";
        }
    }
}
