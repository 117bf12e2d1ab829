using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Core
{
    /// <summary>
    /// The ADO.NET helper behind every procedure call. The connection string is the host's
    /// "BeldeRix" connection string; every account uses the same database.
    /// </summary>
    public class ClsSQLHelper
    {
        private int cAccountId;

        public ClsSQLHelper(int AccountId)
        {
            cAccountId = AccountId;
        }

        public string connString()
        {
            return ConfigurationManager.ConnectionStrings["BeldeRix"].ConnectionString;
        }

        /// <summary>
        /// Returns an open connection; the caller closes it with CloseDatabaseConncetion.
        /// </summary>
        public SqlConnection OpenDatabaseConnection()
        {
            SqlConnection conn = new SqlConnection(connString());
            conn.Open();
            return conn;
        }

        public void CloseDatabaseConncetion(SqlConnection conn)
        {
            if (conn != null && conn.State != ConnectionState.Closed)
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Leaves the connection open; the caller closes the reader and then the connection.
        /// </summary>
        public SqlDataReader ExecuteReader(SqlConnection conn, CommandType cmdType, string cmdText, SqlParameter[] prms)
        {
            return MakeCommand(conn, cmdType, cmdText, prms).ExecuteReader();
        }

        public object ExecuteScalar(string conString, CommandType cmdType, string cmdText, SqlParameter[] prms)
        {
            using (SqlConnection conn = new SqlConnection(conString))
            {
                conn.Open();
                return MakeCommand(conn, cmdType, cmdText, prms).ExecuteScalar();
            }
        }

        public int ExecuteNonQuery(string conString, CommandType cmdType, string cmdText, SqlParameter[] prms)
        {
            using (SqlConnection conn = new SqlConnection(conString))
            {
                conn.Open();
                return MakeCommand(conn, cmdType, cmdText, prms).ExecuteNonQuery();
            }
        }

        private SqlCommand MakeCommand(SqlConnection conn, CommandType cmdType, string cmdText, SqlParameter[] prms)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (prms != null)
            {
                cmd.Parameters.AddRange(prms);
            }
            return cmd;
        }
    }
}
