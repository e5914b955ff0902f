/*
 * Static helpers for the local SQLite database km_pos.db in the current working directory. Each
 * query method opens its own connection from CreateConnectionString, adds the given parameters in
 * order, runs one command and disposes command and connection before returning, so no connection
 * state is shared between calls. Because the connection string sets FailIfMissing, the database
 * file must already exist, which CreateDBFile can ensure; ToDbValue and FromDbValue translate
 * between null and DBNull for parameter values and read results.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace veltaren
{
    public class SQLiteHelper
    {

        /// <summary>
        /// 创建空数据库
        /// </summary>
        /// <param name="fileName"></param>
        public static void CreateDBFile(string fileName)
        {
            // The file name is appended to the directory with no separator in between, so it must
            // start with a backslash to land inside it; a leading backslash plus km_pos.db gives
            // the same path the connection string uses.
            string path = Environment.CurrentDirectory;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string dbFileName = path + fileName;
            // An existing file is left untouched, so calling this on every start does not wipe
            // data.
            if (!File.Exists(dbFileName))
            {
                SQLiteConnection.CreateFile(dbFileName);
            }
        }

        private static string CreateConnectionString()
        {
            // FailIfMissing makes Open throw when km_pos.db is absent instead of creating an empty
            // database.
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder()
            {
                DataSource = Environment.CurrentDirectory + "\\km_pos.db",
                Version = 3,
                FailIfMissing = true
            };
            return builder.ToString();
        }

        public static object ToDbValue(object value)
        {
            // Maps null to DBNull.Value for use as a parameter value; any other value, including
            // DBNull itself, passes through unchanged.
            if (value == null)
            {
                return DBNull.Value;
            }
            else
            {
                return value;
            }
        }

        public static object FromDbValue(object value)
        {
            // Inverse of ToDbValue for values read back from a table or reader.
            if (value == DBNull.Value)
            {
                return null;
            }
            else
            {
                return value;
            }
        }
        #region sql sqlite数据库方法
        /// <summary>
        /// 执行SQL命令，返回受影响的行数
        /// </summary>
        /// <param name="sqlString">sqlite的执行命令</param>
        /// <param name="parameters">顺序要与SQL中的对应,如Sql的表名，字段名在select * from {0}表名 如SQL中有参数，参数性name也要对应</param>
        public static int ExecuteNonQuery(string sqlString, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CreateConnectionString()))
            {
                connection.Open();
                using (SQLiteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sqlString;
                    // When no parameters are passed the params array is empty and the loop adds
                    // nothing.
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    // Returns the affected row count SQLite reports for the statement.
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        /// <param name="sqlString">sqlite的执行命令</param>
        /// <param name="parameters">顺序要与SQL中的对应,如Sql的表名，字段名在select * from {0}表名  如SQL中有参数，参数性name也要对应</param>
        public static object ExecuteScalar(string sqlString, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CreateConnectionString()))
            {
                connection.Open();
                using (SQLiteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sqlString;
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    // Returns the first column of the first row, or null when the query yields no
                    // rows.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 获取一个DataTable
        /// </summary>
        /// <param name="sqlString">sqlite的执行命令</param>
        /// <param name="parameters">顺序要与SQL中的对应,如Sql的表名，字段名在select * from {0}表名 如SQL中有参数，参数性name也要对应</param>
        public static DataTable GetDataTable(string sqlString, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(CreateConnectionString()))
            {
                connection.Open();
                using (SQLiteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sqlString;
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    DataSet ds = new DataSet();
                    // The adapter runs the command and fills the DataSet; only the first result
                    // set is returned and any further ones are discarded.
                    new SQLiteDataAdapter(cmd).Fill(ds);
                    return ds.Tables[0];
                }
            }
        }
        #endregion
    }
}
