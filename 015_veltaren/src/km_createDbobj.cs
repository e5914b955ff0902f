/*
 * Creates or upgrades SQL Server objects and records each object's version in sys_t_dbobj_verinfo.
 * CreateDbobj checks whether the object exists with CheckQueryData against sysindexes or
 * sysobjects, and ensures the version table through CheckVerInfoTable. It then compares the stored
 * version date with the requested one and drops, creates and writes the version row as needed.
 * Failures are logged through Km_Log and shown in message boxes. QuoteSql doubles single quotes in
 * names placed inside string literals.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace veltaren
{
    public class Km_CreateDbobj
    {
        //创建数据库对象函数Km_CreateDbobj.CreateDbobj()，参数
        //as_objtype as_objid as_objsql as_newver
        //as_objtype: table
        //as_objid  : test
        //as_objsql :  创建对象的SQL,比如create    table test(id int ,name varchar(20))
        //as_newver :  对象版本日期
        //调用实例
        //if (Km_CreateDbobj.CreateDbobj("table","test","create table test(id int ,name varchar(20)) ","2013-7-5","")==-1) {
        //     return -1;
        // }


        public static int CreateDbobj(string as_objtype,
                                        string as_objid,
                                        string as_objsql,
                                        string as_newver,
                                        string as_flag1,
                                        string as_flag2 = "",
                                        string as_flag3 = "")
        {

            // Returns 1 after creating the object, 0 when nothing needs doing, and -1 on bad
            // arguments or any failed step. Tables and indexes are created only once. Other types
            // are dropped and recreated when their recorded version is older than as_newver.
            string ls_exec ="";
            string ls_err = "";
            DateTime ldt_i = new DateTime();
            DateTime ldt_newver;
            // as_newver is parsed before any argument check, so a string that Convert.ToDateTime
            // cannot read throws an exception instead of returning -1.
            ldt_newver = Convert.ToDateTime(as_newver);

          

            if (string.IsNullOrWhiteSpace(as_objtype) || string.IsNullOrWhiteSpace(as_objid) || string.IsNullOrWhiteSpace(as_objsql))
            {
                return -1;
            }
            else
            {
               // as_objtype must exactly match one of the six lower-case words; Array.IndexOf
               // compares case-sensitively, so 'Table' is rejected.
               if (Array.IndexOf(new string[]  { "table", "index", "procedure", "trigger", "view", "function" },as_objtype)<0)
                {
                    return -1;
                }
            }


            //判断对象是否存在
            String sql = string.Empty;
            // Index names are looked up in sysindexes by name; every other type is found through
            // object_id in sysobjects.
            if (as_objtype == "index")
            {
               
                sql = string.Format("Select 1 From sysindexes Where Name = '{0}'", QuoteSql(as_objid));
                
            }
            else
            {
                sql = string.Format("Select 1 From sysobjects Where id = object_id('{0}')", QuoteSql(as_objid));
                
            }
            // CheckQueryData also reports false when the query fails, so a failed lookup is
            // treated as "absent" and creation is attempted.
            bool lb_data = CheckQueryData(sql);

            //存在则不执行创建(表,索引)
            if (as_objtype == "table" || as_objtype == "index")
            {
                // Existing tables and indexes are never dropped, so their version row is neither
                // checked nor updated.
                if (lb_data == true)
                {
                    return 0;
                }
            }

            //创建verinfo 表

            CheckVerInfoTable();
            if (lb_data) {
                // Fallback used when no version row exists. In that case ls_exec stays empty, the
                // comparison below is skipped, and the object is dropped and rebuilt.
                ldt_i = Convert.ToDateTime("2000-01-01");

                sql = string.Format("Select top 1 last_date, '1' as verExists From sys_t_dbobj_verinfo  Where obj_name = '{0}' ", QuoteSql(as_objid));
                DataTable dt = Km_SqlHelper.QueryData(sql);
                if (Km_SqlHelper.errormsg != "")
                {
                    MessageBox.Show("查询dbobj版本信息失败" + Km_SqlHelper.errormsg, "提示信息");
                    return -1;
                }
                if (dt != null && dt.Rows.Count>0)
                {
                    // Column 0 is last_date, and column 1 is the constant '1' marking that a row
                    // was found; later it selects Update rather than Insert.
                    ldt_i = Convert.ToDateTime(dt.Rows[0][0].ToString().Trim());
                    ls_exec = dt.Rows[0][1].ToString().Trim();
                }
                //已经存在
                if (ls_exec =="1" && (DateTime.Compare(ldt_i, ldt_newver) >=0))
                    //已经存在且版本号大于当前版本号 
                {
                    return 0;
                }
                //对象已存在但版本较旧，先删除对象再重建
                sql = string.Format("drop {0}  {1}", as_objtype, as_objid);
                // The old object is dropped before the create statement runs, because creating an
                // object under an existing name would fail.
                Boolean lb_res = Km_BalanceDao.ExecuteSQL(sql, out ls_err);

                if (lb_res == false)
                {
                    Km_Log.WriteLog("执行升级对象语句失败！错误信息：" + ls_err);
                    MessageBox.Show("执行升级对象语句失败！错误信息请查看日志", "提示信息");
                    return -1;
                }

            }
            else {
                // When the object is absent, ls_exec records whether a version row is already
                // present. A recreated object then updates that row instead of inserting a second
                // row with the same obj_name key.
                sql = string.Format("Select 1 From sys_t_dbobj_verinfo  Where obj_name = '{0}' ", QuoteSql(as_objid));
                ls_exec = CheckQueryData(sql) == true ? "1" : "0";
            }

            //执行创建语句
            Boolean lb_res1 = Km_BalanceDao.ExecuteSQL(as_objsql, out ls_err);

            // If the create fails after a drop, the object stays missing and its version row is
            // left unchanged.
            if (lb_res1 == false)
            {
                Km_Log.WriteLog("执行升级对象语句失败！错误信息：" + ls_err);
                MessageBox.Show("执行升级对象语句失败！错误信息请查看日志", "提示信息");
                return -1;
            }


            //写入CREATE对象
            if (ls_exec == "1")
            {
                //更新版本信息
                sql = string.Format("Update sys_t_dbobj_verinfo Set last_date = '{0}' Where obj_name = '{1}'",
                                    ldt_newver.ToString("yyyy-MM-dd"), QuoteSql(as_objid));
                // Versions are written as yyyy-MM-dd, so any time of day in as_newver is
                // discarded.
                if (!Km_SqlHelper.UpdateData(sql))
                {
                    Km_Log.WriteLog("更新dbobj版本信息失败！错误信息：" + Km_SqlHelper.errormsg);
                    MessageBox.Show("更新dbobj版本信息失败！错误信息请查看日志", "提示信息");
                    return -1;
                }
             

            }
            else
            {
                //增加版本信息
                sql = string.Format("Insert Into sys_t_dbobj_verinfo(obj_name, obj_type, last_date) values ('{0}', '{1}', '{2}')"
                                    , QuoteSql(as_objid), as_objtype,  ldt_newver.ToString("yyyy-MM-dd"));
                if (!Km_SqlHelper.AddData(sql))
                {
                    Km_Log.WriteLog("写入dbobj版本信息失败！错误信息：" + Km_SqlHelper.errormsg);
                    MessageBox.Show("写入dbobj版本信息失败！错误信息请查看日志", "提示信息");
                    return -1;
                }

            }
            return 1;

        }

        /// <summary>
        /// Returns true when sys_t_dbobj_verinfo exists as a user table (xtype 'U') or has just
        /// been created. Returns false, with a log entry, if creating it failed. The if not exists
        /// guard repeats the check on the server, so the create runs only if the table is still
        /// missing.
        /// </summary>
        public static bool CheckVerInfoTable()
        {

            string sql = string.Empty;
            sql = "select 1 from sysobjects where name = 'sys_t_dbobj_verinfo' AND xtype = 'U'";

            if (CheckQueryData(sql) == false)
            {
                sql = @"if not exists(select 1 from sysobjects where name = 'sys_t_dbobj_verinfo' AND xtype = 'U')
                            create table sys_t_dbobj_verinfo 
                            ( 
                                obj_name     varchar(80)            not null, 
                                obj_desc     varchar(80)            null    ,
                                obj_type     varchar(20)            null    , 
                                obj_memo     varchar(256)           null    ,
                                create_date  datetime               null    ,
                                last_date    datetime               null    ,
                                ver_no       varchar(40)            null    ,
                                flag1        char(1)                null    ,
                                flag2        char(1)                null    ,
                                flag3        char(1)                null    ,
                                other1       varchar(40)            null    , 
                                other2       varchar(40)            null    ,
                                other3       varchar(40)            null    ,
                                num1         numeric(14,4)          null    ,
                                num2         numeric(14,4)          null    ,
                                num3         numeric(14,4)          null    ,
                                primary key (obj_name)
                            )		
                            ";
                String ls_err = "";

                if (Km_BalanceDao.ExecuteSQL(sql, out ls_err) == false)
                {
                    Km_Log.WriteLog("检测表 sys_t_dbobj_verinfo ，错误信息：" + ls_err);
                    return false;
                }

            }

            return true;

        }

        /// <summary>
        /// True only when the query ran without error (Km_SqlHelper.errormsg is empty) and returned
        /// at least one row; an error and an empty result both give false.
        /// </summary>
        public static bool CheckQueryData(string sql)
        {

            DataTable dt = Km_SqlHelper.QueryData(sql);
            if (Km_SqlHelper.errormsg != "")
            {
                return false;
            }

            if (dt == null || dt.Rows.Count < 1) { return false; };

            return true;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal; for example ab'c
        /// becomes ab''c. Null becomes an empty string.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

    }

}
