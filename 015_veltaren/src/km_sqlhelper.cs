/*
 * Static SQL Server access helpers for the server, port and database configured in Km_BalanceParm.
 * Most methods open a fresh connection through Connect, run one command and close it;
 * SqlQuery_long instead reuses one shared connection opened by ConnectLong and tracked by ib_conn.
 * Errors are not thrown to callers: each method catches them, writes a prefixed message into the
 * static errormsg, and signals failure through its return value (null table, false, or a non-empty
 * string), while success resets errormsg to empty. errormsg is shared by every method, so it
 * reflects only the most recent call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace veltaren
{
    /// <summary>
    /// SQL连接类
    /// </summary>
    public static class Km_SqlHelper
    {
        /// <summary>
        /// Message of the last failed operation, or empty after the last successful one.
        /// </summary>
        public static string errormsg;
        /// <summary>
        /// The shared connection opened by ConnectLong and used by SqlQuery_long.
        /// </summary>
        public static SqlConnection conlong;
        /// <summary>
        /// True once ConnectLong has opened conlong; later calls then reuse it without
        /// reconnecting.
        /// </summary>
        public static Boolean ib_conn;
        //连接数据库
        public static bool ConnectLong()
        {
            if (ib_conn)    //当长连接已创建时，直接返回true
            {
                return true;
            }
            // On open failure ib_conn stays false and errormsg holds the reason, so the next call
            // tries again with a new connection object.
            conlong = new SqlConnection();
            try
            {
                conlong.ConnectionString = ConnectionString();
                conlong.Open();
                errormsg = "";
                ib_conn = true;
            }
            catch (Exception msg)
            {
                errormsg = "创建长连接数据异常" + msg.Message;
                ib_conn = false;
            }
            return true;
        }
        //2017-07-19：add
        //连接数据库测试
        public static string ConnectTest(string severname, string port, string database)
        {

            // Built from the arguments rather than Km_BalanceParm, with a 15 second timeout; e.g.
            // server "srv" and port "1433" give "server=srv,1433", an empty port just
            // "server=srv".
            string conStr = " server=" + severname + "," + port + "; uid=km;pwd=YOUR_DB_PASSWORD;database=" + database + ";Connection Timeout=15";
            if (string.IsNullOrEmpty(port))
            {
                conStr = " server=" + severname + "; uid=km;pwd=YOUR_DB_PASSWORD;database=" + database + ";Connection Timeout=15";
            }
            SqlConnection conn = new SqlConnection();
            try
            {
                conn.ConnectionString = conStr;
                // Opened only to prove the server is reachable and closed at once; the returned
                // errormsg is empty on success.
                conn.Open();
                conn.Close();
                errormsg = "";
            }
            catch (Exception msg)
            {
                errormsg = "连接数据异常" + msg.Message;
            }
            return errormsg;
        }

        /// <summary>
        /// The connection string of the configured server, used by ConnectLong and Connect; with no
        /// port the ",port" part is dropped.
        /// </summary>
        private static string ConnectionString()
        {
            string conStr = " server=" + Km_BalanceParm.SeverNameSet + "," + Km_BalanceParm.PortSet + "; uid=km;pwd=YOUR_DB_PASSWORD;database=" + Km_BalanceParm.DatabaseSet + ";Connection Timeout=5";
            if (string.IsNullOrEmpty(Km_BalanceParm.PortSet))
            {
                conStr = " server=" + Km_BalanceParm.SeverNameSet + "; uid=km;pwd=YOUR_DB_PASSWORD;database=" + Km_BalanceParm.DatabaseSet + ";Connection Timeout=5";
            }
            return conStr;
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        public static SqlConnection Connect()
        {
            // Open failures are not thrown: the message goes into errormsg and the unopened
            // connection is returned, so the caller's next command fails inside its own try and
            // replaces errormsg with that caller's prefix.
            SqlConnection conn = new SqlConnection();
            try
            {
                conn.ConnectionString = ConnectionString();
                conn.Open();
                errormsg = "";
            }
            catch (Exception msg)
            {
                errormsg = "查询数据异常" + msg.Message;
            }
            return conn;
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public static DataTable QueryData(string sqlStr, params SqlParameter[] parameter)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // The using block disposes the connection even when Fill throws.
                using (SqlConnection conn = Connect())
                {
                    SqlCommand cmd = new SqlCommand(sqlStr, conn);
                    SqlDataAdapter adp = new SqlDataAdapter();
                    cmd.Parameters.AddRange(parameter);
                    adp.SelectCommand = cmd;
                    adp.Fill(dataSet);
                    conn.Close();
                    errormsg = "";
                }
            }
            catch (Exception ex)
            {
                errormsg = "查询数据异常" + ex.Message;
            }
            // A table exists only when Fill produced one; after a failure null is returned, with
            // the reason in errormsg.
            if (dataSet.Tables.Count > 0)
            {
                return dataSet.Tables[0];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public static Boolean UpdateData(string sqlStr, params SqlParameter[] parameter)
        {
            Boolean rowsChanged;
            SqlTransaction trans = null;
            using (SqlConnection conn = Connect())
            {
                try
                {
                    // When Connect failed, BeginTransaction throws on the closed connection, trans
                    // stays null and nothing is rolled back.
                    trans = conn.BeginTransaction();
                    SqlCommand cmd = new SqlCommand(sqlStr, conn);
                    cmd.Transaction = trans;
                    cmd.Parameters.AddRange(parameter);
                    // True only when at least one row was affected; a valid statement that touches
                    // no rows still commits and yields false.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        rowsChanged = true;
                    }
                    else
                    {
                        rowsChanged = false;
                    }
                    trans.Commit();
                    errormsg = "";
                }
                catch (Exception ex)
                {
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    rowsChanged = false;
                    errormsg = "更新数据异常" + ex.Message;
                }
                finally
                {
                    // Closing in finally covers both the commit and the rollback path; the using
                    // block then disposes the connection.
                    conn.Close();
                }
            }
            return rowsChanged;
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        public static Boolean DeleteData(string sqlStr, params SqlParameter[] parameter)
        {
            Boolean rowsChanged;
            try
            {
                // Unlike UpdateData no transaction is used; the result is true only when at least
                // one row was affected.
                using (SqlConnection conn = Connect())
                {
                    SqlCommand cmd = new SqlCommand(sqlStr, conn);
                    cmd.Parameters.AddRange(parameter);
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        rowsChanged = true;
                    }
                    else
                    {
                        rowsChanged = false;
                    }
                    conn.Close();
                    errormsg = "";
                }
            }
            catch (Exception ex)
            {
                rowsChanged = false;
                errormsg = "删除数据异常" + ex.Message;
            }
            return rowsChanged;
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        public static Boolean AddData(string sqlStr)
        {
            // Takes no parameters, so all values are part of sqlStr itself; the result is true
            // only when at least one row was affected.
            Boolean rowsChanged;
            try
            {
                using (SqlConnection conn = Connect())
                {
                    SqlCommand cmd = new SqlCommand(sqlStr, conn);
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        rowsChanged = true;
                    }
                    else
                    {
                        rowsChanged = false;
                    }
                    conn.Close();
                    errormsg = "";
                }
            }
            catch (Exception ex)
            {
                rowsChanged = false;
                errormsg = "添加数据异常" + ex.Message;
            }

            return rowsChanged;
        }
        //2017-07-20：add
        //更新数据
        public static string SqlUpdate(string sqlStr, params SqlParameter[] parameter)
        {
            try
            {
                using (SqlConnection conn = Connect())
                {
                    SqlCommand cmd = new SqlCommand(sqlStr, conn);
                    cmd.Parameters.AddRange(parameter);
                    // The affected row count is ignored; the returned errormsg is empty on success
                    // and holds the reason on failure.
                    cmd.ExecuteNonQuery();
                    conn.Close();
                    errormsg = "";
                }
            }
            catch (Exception ex)
            {
                errormsg = "查询数据异常" + ex.Message;
            }
            return errormsg;
        }
        //2017-07-31 add
        //适合于长连接数据库的操作

        public static DataTable SqlQuery_long(string type, string sqlStr, params SqlParameter[] parameter)
        {
            DataSet dataSet = new DataSet();
            try
            {
                // Opens conlong on first use; later calls reuse the already open connection.
                if (ConnectLong())
                {
                    SqlCommand cmd = new SqlCommand(sqlStr, conlong);
                    //创建SqlDataAdapter对象
                    SqlDataAdapter adp = new SqlDataAdapter();
                    cmd.Parameters.AddRange(parameter);
                    //将SqlDataAdapter对象的SelectCommand属性设为SqlCommand对象
                    adp.SelectCommand = cmd;
                    adp.Fill(dataSet);
                    //用完之后记得关掉连接
                    if (type == "delconnet")
                    {
                        conlong.Close();
                    }
                    errormsg = "";
                }
                else
                {
                    errormsg = "数据库未连接";
                }
            }
            catch (Exception ex)
            {
                errormsg = "查询数据异常" + ex.Message;
            }
            // As in QueryData, null means no result, with the reason in errormsg.
            if (dataSet.Tables.Count > 0)
            {
                return dataSet.Tables[0];
            }
            else
            {
                return null;
            }
        }
    }
}
