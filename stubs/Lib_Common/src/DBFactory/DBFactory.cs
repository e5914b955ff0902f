// Stand-in for Lib_Common.DBFactory (outside library): DBFactory.GetDBManager gives an IDBManager
// that runs SQL over System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Lib_Common.DBFactory
{
    public enum DBTYPE { SQLSERVER }

    public interface IDBManager
    {
        string ConnectionString { get; set; }
        int ConnectionTimeOut { get; set; }
        DataTable ExecSel(string sql);
        int ExecSql(string sql);
    }

    public static class DBFactory
    {
        public static IDBManager GetDBManager(DBTYPE type)
        {
            return new SqlManager();
        }

        private class SqlManager : IDBManager
        {
            public string ConnectionString { get; set; }
            public int ConnectionTimeOut { get; set; } = 30;

            private SqlCommand Command(SqlConnection conn, string sql)
            {
                conn.Open();
                return new SqlCommand(sql, conn) { CommandTimeout = ConnectionTimeOut };
            }

            public DataTable ExecSel(string sql)
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                using (SqlDataAdapter da = new SqlDataAdapter(Command(conn, sql)))
                {
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    return dt;
                }
            }

            public int ExecSql(string sql)
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    return Command(conn, sql).ExecuteNonQuery();
                }
            }
        }
    }
}
