/*
 * Loads break rules from a stored procedure into a DataTable. A failure is caught rather than
 * thrown, and its message is kept for the ErrorLog property. The helper made in the constructor
 * opens and closes the connection around the call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace KZShift
{
    /// <summary>
    /// Shift rules of the attendance module.
    /// </summary>
    public class Shift
    {
        private Core.ClsSQLHelper ocSql;
        private string cErrorLog;

        public Shift(int AccountId)
        {
            ocSql = new Core.ClsSQLHelper(AccountId);
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        /// <summary>
        /// Break rules (FromAge, ToAge, FromEmpHours, ToEmpHours, UnPaid) by age band and worked
        /// minutes; null on failure.
        /// </summary>
        public DataTable GetBreakRulesWithAgeGroup()
        {
            SqlConnection conn = null;
            try
            {
                // Clearing the log first means any message left there belongs to the latest call.
                cErrorLog = string.Empty;
                conn = ocSql.OpenDatabaseConnection();
                DataTable dt = new DataTable();
                using (SqlDataReader reader = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, "spGetBreakRulesWithAgeGroup", null))
                {
                    dt.Load(reader);
                }
                return dt;
            }
            catch (Exception ex)
            {
                // On failure the caller gets null and reads the reason, prefixed with the method
                // name, from ErrorLog.
                cErrorLog = "GetBreakRulesWithAgeGroup : " + ex.Message;
                return null;
            }
            finally
            {
                // Runs after both the return and the catch, so the connection is closed whether or
                // not loading succeeded.
                ocSql.CloseDatabaseConncetion(conn);
            }
        }
    }
}
