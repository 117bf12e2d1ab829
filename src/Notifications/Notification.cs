/*
 * Records one in-app notice per call by passing its eight values to the stored procedure
 * spAddNotifications through the account-bound SQL helper created in the constructor. Failures are
 * not thrown: AddNotifications returns false and puts the exception message in ErrorLog. Each call
 * clears ErrorLog first, so ErrorLog only describes the latest call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Notifications
{
    /// <summary>
    /// Writes in-app notices (table Notifications).
    /// </summary>
    public class Notification
    {
        private Core.ClsSQLHelper ocSql;
        private string cErrorLog;

        public Notification(int AccountId)
        {
            ocSql = new Core.ClsSQLHelper(AccountId);
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        public bool AddNotifications(string actionUrl, string message, int fromUserId, int toEmpId, int notifyType, string moduleName, string extraText, DateTime createdOn)
        {
            try
            {
                cErrorLog = string.Empty;
                // The parameter names must match those of spAddNotifications. createdOn is stored
                // as the caller gives it, not taken from the database clock.
                SqlParameter[] parameters = new SqlParameter[8];
                parameters[0] = new SqlParameter("@ActionUrl", SqlDbType.NVarChar) { Value = actionUrl };
                parameters[1] = new SqlParameter("@Message", SqlDbType.NVarChar) { Value = message };
                parameters[2] = new SqlParameter("@FromUserId", SqlDbType.Int) { Value = fromUserId };
                parameters[3] = new SqlParameter("@ToEmpId", SqlDbType.Int) { Value = toEmpId };
                parameters[4] = new SqlParameter("@NotifyType", SqlDbType.Int) { Value = notifyType };
                parameters[5] = new SqlParameter("@ModuleName", SqlDbType.NVarChar) { Value = moduleName };
                parameters[6] = new SqlParameter("@ExtraText", SqlDbType.NVarChar) { Value = extraText };
                parameters[7] = new SqlParameter("@CreatedOn", SqlDbType.DateTime) { Value = createdOn };
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, "spAddNotifications", parameters);
                return true;
            }
            catch (Exception ex)
            {
                // Every exception from building the parameters or from the helper call ends up
                // here as this message and a false result, with the method name as a prefix.
                cErrorLog = "AddNotifications : " + ex.Message;
                return false;
            }
        }
    }
}
