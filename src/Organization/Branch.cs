/*
 * Looks up branches for a search text and an employee by running the stored procedure
 * spPopulateBranchLikewise and loading its rows into a DataTable. The connection is opened through
 * the account-bound helper made in the constructor. It is handed to the helper's close method in
 * finally, on success and failure alike. Errors are not thrown: the method returns null, sets
 * ErrorFlag and puts the message in ErrorLog, and both are reset at the start of each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Organization
{
    /// <summary>
    /// Branch look-ups of the organisation module.
    /// </summary>
    public class Branch
    {
        private Core.ClsSQLHelper ocSql;
        private bool cErrorFlag;
        private string cErrorLog;

        public Branch(int AccountId)
        {
            ocSql = new Core.ClsSQLHelper(AccountId);
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        /// <summary>
        /// Branches (Id, BranchCode, BranchName) whose code or name contains the text.
        /// </summary>
        public DataTable PopulateBranchLikewise(string searchText, int empId)
        {
            SqlConnection conn = null;
            try
            {
                cErrorFlag = false;
                cErrorLog = string.Empty;
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@SearchText", SqlDbType.NVarChar) { Value = searchText };
                parameters[1] = new SqlParameter("@EmpId", SqlDbType.Int) { Value = empId };
                conn = ocSql.OpenDatabaseConnection();
                DataTable dt = new DataTable();
                using (SqlDataReader reader = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, "spPopulateBranchLikewise", parameters))
                {
                    // Load reads every row before the reader is disposed, so the returned table
                    // does not depend on the connection closed in finally.
                    dt.Load(reader);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "PopulateBranchLikewise : " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }
    }
}
