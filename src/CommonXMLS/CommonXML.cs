/*
 * Builds an XML id list for one user by running a stored procedure and wrapping each returned Id
 * in an Id element under a named root. Both public methods share GetIdXML and differ only in the
 * procedure and the root name.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace CommonXMLS
{
    /// <summary>
    /// XML lists of what a user may see, handed to procedures as Xml parameters:
    /// &lt;Branches&gt;&lt;Id&gt;1&lt;/Id&gt;...&lt;/Branches&gt; and &lt;JobRoles&gt;&lt;Id&gt;1&lt;/Id&gt;...&lt;/JobRoles&gt;.
    /// </summary>
    public class CommonXML
    {
        private Core.ClsSQLHelper ocSql;

        public CommonXML(int AccountId)
        {
            ocSql = new Core.ClsSQLHelper(AccountId);
        }

        public string GetUserBranchXML(int userId)
        {
            return GetIdXML("spGetUserBranches", "Branches", userId);
        }

        public string GetUserJobRoleXML(int userId)
        {
            return GetIdXML("spGetUserJobRoles", "JobRoles", userId);
        }

        private string GetIdXML(string spName, string rootName, int userId)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@UserId", SqlDbType.Int);
            parameters[0].Value = userId;
            // When the procedure returns no rows, the result is just the empty root pair, for
            // example <Branches></Branches>.
            StringBuilder xml = new StringBuilder("<" + rootName + ">");
            SqlConnection conn = ocSql.OpenDatabaseConnection();
            try
            {
                using (SqlDataReader reader = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, spName, parameters))
                {
                    while (reader.Read())
                    {
                        xml.Append("<Id>" + reader["Id"] + "</Id>");
                    }
                }
            }
            finally
            {
                // The close sits in finally, so the connection is released even when the reader
                // throws. With no catch, the exception still reaches the caller.
                ocSql.CloseDatabaseConncetion(conn);
            }
            return xml.Append("</" + rootName + ">").ToString();
        }
    }
}
