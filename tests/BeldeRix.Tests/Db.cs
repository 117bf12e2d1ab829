using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace BeldeRix.Tests
{
    // Reads what no public call lists (action logs, notices, upload flags) from the test database.
    static class Db
    {
        public static DataTable Query(string sql, int id = 0)
        {
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["BeldeRix"].ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.Add("@Id", SqlDbType.Int).Value = id;
                conn.Open();
                DataTable dt = new DataTable();
                using (SqlDataReader dr = cmd.ExecuteReader()) dt.Load(dr);
                return dt;
            }
        }
    }
}
