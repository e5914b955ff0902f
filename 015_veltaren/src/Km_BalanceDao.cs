/*
 * Static database helpers that all go through Km_SqlHelper. They run an update script split on GO
 * lines, call the pr_balance_transfer procedure, read system parameters and registry values, and
 * create or extend the ma_t_kmbalance table. Most methods read the shared Km_SqlHelper.errormsg
 * right after each call, so they rely on it reflecting the latest operation. Failures come back as
 * null, false or empty strings, and some methods also show a message box. ExecuteSQL instead runs
 * its text in its own transaction on a connection from Km_SqlHelper.Connect.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System;
using System.IO;
using System.Xml.Serialization;

using System.Windows.Forms;
using Microsoft.Win32;
namespace veltaren
{
    /// <summary>
    /// All members are static and keep no state of their own; shared state lives in Km_SqlHelper
    /// and Km_BalanceParm.
    /// </summary>
    class Km_BalanceDao
    {
        /// <summary>
        /// 自动更新按 PATCH 应用
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string AutoUpadte(string version)
        {
            // retCode stays empty unless some batch leaves text in Km_SqlHelper.errormsg, so an
            // empty return means every batch ran without a recorded error.
            string retCode = "";
            
            string errorMsg = "";
            string tmp = "";

            string PatchPath = "" ;
            string sqlfile = "";

                sqlfile = "balance.sql";
                // The script is looked up under the process's current working directory, so it is
                // found only when that directory holds the BalanceSQL folder.
                PatchPath = System.Environment.CurrentDirectory  + "\\BalanceSQL\\" + sqlfile;

                if (!System.IO.File.Exists(PatchPath))
                {
                    // A missing script returns this message instead of an empty string, so callers
                    // see it the same way as a failed batch.
                    errorMsg = "未找到升级的sql文件";
                    return errorMsg;
                }
                else
                {
                    //批量升级脚本
                    FileStream fsRead = System.IO.File.Open(PatchPath, FileMode.Open);
                    StringBuilder stringBuilder = new StringBuilder();//使用StringBuilder可以加入关键字
                    List<string> lisstrsql = new List<string>();//存储SQL
                    using (StreamReader sr = new StreamReader(fsRead, Encoding.GetEncoding("utf-8")))
                    {
                        while (!sr.EndOfStream)
                        {
                            tmp = sr.ReadLine();
                            // A line that is only GO, in any case and with surrounding spaces,
                            // ends the current batch. GO is a client-side separator that SQL
                            // Server does not accept inside a command, so batches are sent one by
                            // one. Example: lines "A", " go ", "B" give the batches "A" and "B".
                            if (tmp.Trim().ToLower() == "go")
                            {
                                // Two GO lines in a row produce no empty batch; blank lines
                                // between them stay in the builder and lead the next batch.
                                if (stringBuilder.ToString().Trim() != "")
                                {
                                    lisstrsql.Add(stringBuilder.ToString());
                                    stringBuilder = new StringBuilder();
                                }
                            }
                            else
                            {
                                stringBuilder.AppendLine(tmp);
                            }
                        }
                        // Text after the last GO, or a whole file with no GO, forms the final
                        // batch.
                        if (stringBuilder.ToString().Trim() != "")
                        {
                            lisstrsql.Add(stringBuilder.ToString());
                        }
                    }
                    fsRead.Close();

                    for (int i = 0; i < lisstrsql.Count; i++)
                    {
                        // Every batch runs even after one fails; only the last error text seen is
                        // kept in retCode.
                        Km_SqlHelper.SqlUpdate(lisstrsql[i]);
                        if (Km_SqlHelper.errormsg != "")
                        {
                            retCode = Km_SqlHelper.errormsg;
                        }
                    }
                }

            return retCode;
        }

        //取物品价格
        public static DataTable GetItemInfoByMode(string mode, string branchNo, string value, string outParm, ref string msg)
        {
            // Parameters are bound rather than concatenated, and null arguments become empty
            // strings before the call.
            string sql = "exec pr_balance_transfer "
                + "@p_mode = @p_mode, @branch_no = @branch_no"
                                                + ",  @p_value = @p_value,"
                                                + "@p_outpara= @p_outpara";

            DataTable data = Km_SqlHelper.QueryData(sql,
                new SqlParameter("@p_mode", mode ?? ""),
                new SqlParameter("@branch_no", branchNo ?? ""),
                new SqlParameter("@p_value", value ?? ""),
                new SqlParameter("@p_outpara", outParm ?? ""));
            // On a query error, msg receives the text, a message box is shown and null is
            // returned. A null result without an error becomes an empty table, so callers must
            // check for null and for zero rows separately.
            if (Km_SqlHelper.errormsg != "")
            {
              msg = Km_SqlHelper.errormsg;
              MessageBox.Show("调用接口失败" + msg, "提示信息");
              return null;
            }
            if (data ==null)
               {
                   data = new DataTable();

                   return data;
               }
           
            // Trims every cell of every string-typed column. Example: "0012  " becomes "0012". A
            // DBNull in such a column becomes "", because DBNull.ToString() returns an empty
            // string.
            for (int i = 0; i < data.Rows.Count; i++)
            {//去除末尾空白符
                for (int j = 0; j < data.Columns.Count; j++)
                {
                    if (data.Columns[j].DataType.ToString() == "System.String")
                    {
                        data.Rows[i][j] = data.Rows[i][j].ToString().Trim();
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Passes straight through to Km_SqlHelper.ConnectTest and returns its string result
        /// unchanged.
        /// </summary>
        public static string ConnectTest(string severname, string port, string database)
        {
          return Km_SqlHelper.ConnectTest(severname, port, database);
        }

        /// <summary>
        /// Returns true when Km_SqlHelper.UpdateData succeeds; otherwise msg receives
        /// Km_SqlHelper.errormsg and the method returns false.
        /// </summary>
        public static bool  Updata(string sql, ref string msg)
        {
            if (!Km_SqlHelper.UpdateData(sql))
            {
                msg = Km_SqlHelper.errormsg;
                return false;
            }
            return true;
        }
        public static string GetRegValue(string regPath, string regKey)
        {
            string s = "";
            // Opens the key under HKEY_LOCAL_MACHINE read-only. A missing key or value makes the
            // next line throw; that exception is caught and logged, so the method returns "" in
            // those cases.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath, false);
            try
            {
               s=key.GetValue(regKey).ToString();
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog(string.Format("读取注册表路径{0}键{1}发生异常:{2}", regPath, regKey, ex.Message));
            }
            return s;

        }


        public static bool CheckBalanceTransPro()
        {

           // object_id gives NULL when the procedure does not exist, so the query yields a row
           // only when pr_balance_transfer is present.
           string  sql = " SELECT 1 FROM sysobjects WHERE  id = object_id ('pr_balance_transfer')   ";
            DataTable tmpdata = Km_SqlHelper.QueryData(sql);
            if (Km_SqlHelper.errormsg != "")
            {
                return false;
            }
            // A query error and an empty result both count as the procedure being absent.
            if (tmpdata ==null || tmpdata.Rows.Count < 1)
            {
                return false;
            }
            return true;
        
        
        }

        //获取机构编码列表
        public static DataTable GetBranchList( ref string msg)
        {
          string  sql = " ";
            DataTable data= Km_SqlHelper.QueryData(sql);
            // Follows the same error contract as GetItemInfoByMode: msg is set, a message box
            // appears and null is returned.
            if(Km_SqlHelper.errormsg!="")
            {
              msg = Km_SqlHelper.errormsg;
              MessageBox.Show("获取机构编码列表失败："+msg, "提示信息");
              return null;
            }
               if (data ==null)
               {
                   data = new DataTable();
                   return data;
               }
            return data;
        }

        //获取变量值
        public static string GetSystemVar(string sysVarId)
        {
            //*********如果系统参数表还没有建立直接跳过
            if (!Km_BalanceParm.DbConnect)
            {
                return "";
            }
            //*********
            string value = "";
            // Matches sys_var_id without trimming or upper-casing either side; GetSystemFresh does
            // the trimmed, upper-cased lookup.
            string sql = " SELECT sys_var_value FROM sys_t_system WHERE  sys_var_id = @sys_var_id";
            DataTable data = Km_SqlHelper.QueryData(sql, new SqlParameter("@sys_var_id", sysVarId ?? ""));
            if (Km_SqlHelper.errormsg != "")
            {
                value = "";
            }
            else if (data == null || data.Rows.Count < 1)
            {
                value = "";
            }
            else
            {
                // Only the first row's first column is used, trimmed. A query error, a missing row
                // and no connection all give "", so an empty value cannot be told apart from a
                // missing one.
                value = data.Rows[0][0].ToString().Trim();
            }
            return value;
        }

        //获取所有的系统参数表
        public static DataTable GetSystemFresh(string sysvarid)
        {
            // Both sides are upper-cased, but only the stored id is trimmed: a stored " PosVer "
            // matches an argument of "posver".
            string sql = " SELECT sys_var_value FROM sys_t_system  WHERE Upper(LTRIM(RTRIM(sys_var_id))) = Upper(@sys_var_id)";
            DataTable data = Km_SqlHelper.QueryData(sql, new SqlParameter("@sys_var_id", sysvarid ?? ""));
            // Unlike GetSystemVar, this returns the whole table. It returns null after a message
            // box on error, and an empty table when the query gives no DataTable.
            if (Km_SqlHelper.errormsg != "")
            {
                 MessageBox.Show("调用接口失败" + Km_SqlHelper.errormsg, "提示信息");
                 return null;
            }
            if (data == null)
            {
                data = new DataTable();
                return data;
            }
           
            return data;
        }

        public static void Create_Table()
        {
            // Creates ma_t_kmbalance with ProgramName as primary key when the table is absent.
            // Otherwise it only adds the nullable BranchNo column if it is missing, so repeated
            // runs change nothing further.
            string sqlstr = @" if not exists(select 1 from sysobjects where name = 'ma_t_kmbalance'AND xtype = 'U')
                            CREATE  TABLE ma_t_kmbalance
                            (	 	
                                ProgramName varchar(30)  NOT NULL, 	
                                ProgramVersion VARCHAR(30) NOT NULL, 	
                                ExecDate datetime NOT NULL, 	
                                TransferFlag VARCHAR(1) NOT NULL, 
                                BranchNo varchar(20) null,
                                PRIMARY KEY(ProgramName) 	
                            ) 
                            else 
                             begin 
                                 if (( select count(1) from   syscolumns  where  id=object_id('ma_t_kmbalance')   and   name='BranchNo' )<=0)
	                             begin 
		                            alter  table  ma_t_kmbalance add BranchNo varchar(20)
	                             end 
                             end 
                            ";
            string errorMsg = "";
            // Failures are only logged under a fixed category; the method returns nothing, and
            // callers continue either way.
            if (ExecuteSQL(sqlstr, out errorMsg) == false)
            {
                Km_Log.WriteLog("UnionPay", "检测表 ma_t_kmbalance ，错误信息：" + errorMsg);
            }

        }

        /// <summary>
        /// Runs sqlText as one command in its own transaction. On success it commits and returns
        /// true; on failure it rolls back and returns false with the exception message. The
        /// connection is closed in every case. BeginTransaction needs an open connection, so
        /// Connect must hand back one already opened, otherwise the call throws and is reported as
        /// a failure. The text goes as a single batch, so it cannot contain GO lines.
        /// </summary>
        public static bool ExecuteSQL(string sqlText, out string errmsg)
        {
            errmsg = "";
            SqlConnection conn = Km_SqlHelper.Connect();
            SqlCommand cmd = new SqlCommand();
            SqlTransaction tx = null;
            try
            {
                tx = conn.BeginTransaction();

                cmd.Connection = conn;
                cmd.Transaction = tx;

                cmd.CommandText = sqlText;
                cmd.ExecuteNonQuery();
                tx.Commit();

                return true;
            }
            catch (Exception ex)
            {
                if (tx != null)
                {
                    tx.Rollback();
                }
                errmsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Runs CreateFunction first and CreateTable second. Each must return exactly 1; the first
        /// failure stops the sequence and returns false.
        /// </summary>
        public static bool CreateDbScript()
        {
            //创建过程
            var dbManage = new Km_DbScriptManage();
            if (dbManage.CreateFunction() != 1)
            {
                return false;
            }

            //创建新表
            if (dbManage.CreateTable() != 1)
            {
                return false;
            }
            return true;
        }
    }
}
