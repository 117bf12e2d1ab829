using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace BeldeRix
{
    /// <summary>
    /// This is the data-access layer for expense approval rules. Each call runs one stored
    /// procedure through ClsSQLHelper, built for a single account. Failures are not thrown: each
    /// method sets ErrorFlag and ErrorLog and returns false, 0 or null. One instance keeps shared
    /// error state, so it should not be used by several threads at once.
    /// </summary>
    class ExpApprovalDBHelper
    {
        ClsSQLHelper objSql;
        Boolean vErrorFlag;
        String vErrorLog;
        int vAccountId;

        public ExpApprovalDBHelper(int AccountId)
        {
            vAccountId = AccountId;
            // Every query from this instance goes through a helper built for this account id.
            objSql = new ClsSQLHelper(AccountId);
        }

        /// <summary>
        /// Most methods call this first, so the flag and log describe only the latest call. The two
        /// Check methods are the exception.
        /// </summary>
        public void ClearErrors()
        {
            vErrorFlag = false;
            vErrorLog = string.Empty;
        }

        public Boolean ErrorFlag
        {
            get
            {
                return vErrorFlag;
            }
            set
            {
                vErrorFlag = value;
            }
        }

        public String ErrorLog
        {
            get
            {
                return vErrorLog;
            }
            set
            {
                vErrorLog = value;
            }
        }

        /// <summary>
        /// Returns the id of the rule that already covers this requester and type, 0 if none or on error.
        /// </summary>
        public int CheckApprovalRulesExitsOrNot(int vRequestBy,int vType)
        {
            int vRuleId = 0;
            try
            {
                ClearErrors();
                String strSqlProcName = "sp_CheckApprovalRulesExitsOrNot";
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@RequestBy", SqlDbType.BigInt);
                arrParam[0].Value = vRequestBy;
                arrParam[1] = new SqlParameter("@Type", SqlDbType.Int);
                arrParam[1].Value = vType;

                // The value is read from the first row's first column of the procedure's result.
                // Convert.ToInt32 turns a DBNull into 0, so no rows reads the same as "no rule"
                // (0). On an exception the result is also 0 and ErrorFlag is set, so callers have
                // to check ErrorFlag to tell a failure apart from "no rule".
                vRuleId = Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam));
                return vRuleId;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                // This message carries the GetApprovalruleMasterId prefix, so a failure here can't
                // be told apart in the log from a failure in that method.
                this.vErrorLog = "GetApprovalruleMasterId DB: " + e.Message;
                return vRuleId;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for storing Approval Rule Master
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean AddApprovalRuleMaster(String vRuleName, int vCrtBy, DateTime vCrtOn, int vType)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spAddExpApprovalRuleMaster";
                SqlParameter[] arrParam = new SqlParameter[4];
                arrParam[0] = new SqlParameter("@vRuleName", SqlDbType.NVarChar, 50);
                arrParam[0].Value = vRuleName;
                arrParam[1] = new SqlParameter("@CrtBy", SqlDbType.BigInt);
                arrParam[1].Value = vCrtBy;
                arrParam[2] = new SqlParameter("@CrtOn", SqlDbType.DateTime);
                // The DateTime is passed as a "yyyy-MM-dd HH:mm:ss" string on a DateTime
                // parameter, so ADO.NET converts it back when the command runs. Fractional seconds
                // are dropped, so 10:15:30.750 is stored as 10:15:30.
                arrParam[2].Value = vCrtOn.ToString("yyyy-MM-dd HH:mm:ss");
                arrParam[3] = new SqlParameter("@Type", SqlDbType.Int);
                arrParam[3].Value = vType;

                // This returns true once the procedure runs without an exception. It does not
                // report how many rows were affected.
                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_AddApprovalRuleMaster : " + e.Message;
                return false;
            }

        }

        /// <summary>
        /// This method is to retrieve the ApprovalruleMasterId from db which is needed to save the value in ApprovalRuleTransaction table
        /// </summary>
        /// <returns>This method returns the ApprovalruleMasterId data</returns>
        public int GetApprovalruleMasterId(String vRulename,int vType)
        {
            int vruleId = 0;
            try
            {
                ClearErrors();
                String strSqlProcName = "spExpGetApprovalruleMasterId";
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@vRuleName", SqlDbType.NVarChar,50);
                arrParam[0].Value = vRulename;
                arrParam[1] = new SqlParameter("@Type", SqlDbType.Int);
                arrParam[1].Value = vType;


                // The rule is looked up by name and type, so the same name under another type
                // gives a separate id. A missing rule comes back as 0 through DBNull, and a caught
                // exception also returns 0.
                vruleId = Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam));
                return vruleId;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "GetApprovalruleMasterId DB: " + e.Message;
                return vruleId;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for storing ApproveRules
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean AddApproveRules(int vRequestBy, int vApprovedBy, int vPriority, int vRuleId)
        {
            // Adds a single requester/approver/priority entry under a rule. vRuleId comes from
            // GetApprovalruleMasterId after the master row has been saved.
            try
            {
                ClearErrors();
                String strSqlProcName = "spAddExpApproveRules";
                SqlParameter[] arrParam = new SqlParameter[4];
                arrParam[0] = new SqlParameter("@vRequestBy", SqlDbType.BigInt);
                arrParam[0].Value = vRequestBy;
                arrParam[1] = new SqlParameter("@vApprovedBy", SqlDbType.BigInt);
                arrParam[1].Value = vApprovedBy;
                arrParam[2] = new SqlParameter("@vPriority", SqlDbType.Int);
                arrParam[2].Value = vPriority;
                arrParam[3] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[3].Value = vRuleId;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_AddApproveRules : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is used to check whether a RequestBy exists in database or not.
        /// </summary>
        /// <returns>This method returns a boolean value indicating whether the RequestBy exists.</returns>
        public Boolean CheckRequestBy(int vRequestBy)
        {
            // The empty connection created here means the finally block always has something to
            // close, even when OpenDatabaseConnection throws before con is reassigned.
            SqlConnection con = new SqlConnection();
            try
            {
                // This method never calls ClearErrors. If an earlier call set ErrorFlag, it stays
                // set after a successful check here.
                String strSqlProcName = "spExpCheckRequestBy";
                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vRequestBy", SqlDbType.BigInt);
                arrParam[0].Value = vRequestBy;

                con = objSql.OpenDatabaseConnection();
                SqlDataReader rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                // HasRows only shows whether the procedure returned any rows, so the columns are
                // never read. Any result with one or more rows counts as "exists".
                if (rdr.HasRows)
                {
                    rdr.Close();
                    return true;
                }
                else
                {
                    rdr.Close();
                    return false;
                }

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "CheckRequestBy" + e.Message;
                // A failed query returns false, the same as "not found". Only ErrorFlag separates
                // the two.
                return false;
            }
            finally
            {
                // The connection is closed here whether the check succeeded or failed. The reader
                // has already been closed in both branches of the try block.
                objSql.CloseDatabaseConncetion(con);
            }

        }

        /// <summary>
        /// This method is used to check whether a ApprovedBy exists in database or not.
        /// </summary>
        /// <returns>This method returns a boolean value indicating whether the ApprovedBy exists.</returns>
        public Boolean CheckApprovedBy(int vJobRole)
        {
            SqlConnection con = new SqlConnection();
            try
            {
                // CheckApprovedBy also skips ClearErrors, so a stale ErrorFlag from an earlier
                // call is left in place. The job role value is sent as @vApprovedBy.
                String strSqlProcName = "spExpCheckApprovedBy";
                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vApprovedBy", SqlDbType.BigInt);
                arrParam[0].Value = vJobRole;

                con = objSql.OpenDatabaseConnection();
                SqlDataReader rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                if (rdr.HasRows)
                {
                    rdr.Close();
                    return true;
                }
                else
                {
                    rdr.Close();
                    return false;
                }

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "CheckApprovedBy" + e.Message;
                return false;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(con);
            }

        }


        /// <summary>
        /// This method is used to retrieve the ApprovedRule data from database
        /// </summary>
        /// <returns>This method returns the datatable consisting of the data which is needed.</returns>
        public DataTable PopulateApprovalRule()
        {
            // Pattern shared by the readers below: open one connection, read every row into a
            // DataTable built in code, then close the connection in finally. On any error the
            // method returns null, not an empty table, so callers must check for null before using
            // the result.
            SqlConnection con = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();

                // The column order here must match the object array added per row below. Rows.Add
                // assigns the values by position, not by name.
                dt.Columns.Add("Id", typeof(int));
                dt.Columns.Add("RuleName", typeof(string));
                dt.Columns.Add("CreatedBy");
                dt.Columns.Add("CreatedOn");
                dt.Columns.Add("UpdatedBy");
                dt.Columns.Add("UpdatedOn");
                String strSqlProcName = "spPopulateExpApprovalRule";
                /// <summary>
                /// calling OpenDatabaseConnection for opening database connection
                /// </summary>
                con = objSql.OpenDatabaseConnection();
                /// <summary>
                /// passing the datas which are to be sent to the database
                /// </summary>
                SqlParameter[] arrParam = new SqlParameter[0];

                SqlDataReader rdr;
                rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                while (rdr.Read())
                {

                    // CreatedOn and UpdatedOn are turned into "dd/MM/yyyy HH:mm:ss" strings, for
                    // example 25/03/2024 14:05:09, so those columns hold text. Convert.ToDateTime
                    // throws on a DBNull UpdatedOn, which makes the whole method return null, not
                    // a partial table.
                    dt.Rows.Add(new Object[] {Convert.ToInt32 (rdr["Id"]),
                        rdr["RuleName"],rdr["CreatedBy"],
                        Convert.ToDateTime (rdr["CreatedOn"]).ToString("dd/MM/yyyy HH:mm:ss"),
                        rdr["UpdatedBy"],Convert.ToDateTime (rdr["UpdatedOn"]).ToString("dd/MM/yyyy HH:mm:ss")});
                }
                rdr.Close();
                return dt;

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_PopulateApprovalRule:- " + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(con);
            }

        }

        /// <summary>
        /// This method is used to retrieve the ApproveRule data from database
        /// </summary>
        /// <returns>This method returns the datatable consisting of the data which is needed.</returns>
        public DataTable GetRuleDetail(int vRuleId)
        {
            SqlConnection con = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();

                // The typed int columns mean a DBNull in any of these fields makes Convert.ToInt32
                // throw. A single bad row fails the whole call.
                dt.Columns.Add("Id", typeof(int));
                dt.Columns.Add("RequestBy", typeof(int));
                dt.Columns.Add("ApprovedBy", typeof(int));
                dt.Columns.Add("Priority", typeof(int));
                dt.Columns.Add("Rule_Id", typeof(int));
                dt.Columns.Add("RuleName", typeof(string));
                dt.Columns.Add("RoleName", typeof(string));
                dt.Columns.Add("Type", typeof(int));

                String strSqlProcName = "spGetExpRuleDetail";
                /// <summary>
                /// calling OpenDatabaseConnection for opening database connection
                /// </summary>
                con = objSql.OpenDatabaseConnection();
                /// <summary>
                /// passing the datas which are to be sent to the database
                /// </summary>
                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;

                SqlDataReader rdr;
                rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                while (rdr.Read())
                {

                    // The values are in the same order as the columns declared above.
                    dt.Rows.Add(new Object[] {
                   Convert.ToInt32 (rdr["Id"]),
                   Convert.ToInt32 (rdr["RequestBy"]),
                   Convert.ToInt32 (rdr["ApprovedBy"]),
                   Convert.ToInt32 (rdr["Priority"]),
                   Convert.ToInt32 (rdr["Rule_Id"]),
                   rdr["RuleName"],
                   rdr["RoleName"],
                   Convert.ToInt32 (rdr["Type"])
                   });
                }
                rdr.Close();
                return dt;

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_GetRuleDetail:- " + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(con);
            }

        }

        /// <summary>
        /// This method is for sending values to procedure for deleting Approvalrulemaster
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean DeleteApprovalRuleMaster(int vId)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spDeleteExpApprovalRuleMaster";

                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vId", SqlDbType.BigInt);
                arrParam[0].Value = vId;

                // Whether the linked approver entries are removed depends on the procedure.
                // DeleteAllApprovalDetails covers removal by rule id.
                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_DeleteApprovalRuleMaster : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for deleting Approvedby
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean DeleteApprovedBy(int vApprovedId)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spDeleteExpApprovedBy";

                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vApprovedBy", SqlDbType.BigInt);
                arrParam[0].Value = vApprovedId;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_DeleteApprovedBy : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for deleting all details
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean DeleteAllApprovalDetails(int vRuleId)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spDeleteExpApprovalDetails";

                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_DeleteAllApprovalDetails : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for storing values
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean AddLogApprovalRules(int vApproveRuleId, String vType, String vOldValue, String vNewValue, int vCreatedBy)
        {
            // The old and new values are limited to 50 characters by the parameter size. Longer
            // text is truncated or rejected by SqlClient when the command runs, in which case
            // false is returned.
            try
            {
                ClearErrors();
                String strSqlProcName = "spAddExpLogApprovalRules";
                SqlParameter[] arrParam = new SqlParameter[6];
                arrParam[0] = new SqlParameter("@vOldValue", SqlDbType.NVarChar, 50);
                arrParam[0].Value = vOldValue;
                arrParam[1] = new SqlParameter("@vNewValue", SqlDbType.NVarChar, 50);
                arrParam[1].Value = vNewValue;
                arrParam[2] = new SqlParameter("@vCreatedBy", SqlDbType.BigInt);
                arrParam[2].Value = vCreatedBy;
                arrParam[3] = new SqlParameter("@vCreatedOn", SqlDbType.DateTime);
                // The log time comes from the application server's local clock, not from the
                // caller, and it is cut to whole seconds by the format string.
                arrParam[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                arrParam[4] = new SqlParameter("@vApproveRuleId", SqlDbType.BigInt);
                arrParam[4].Value = vApproveRuleId;
                arrParam[5] = new SqlParameter("@vType", SqlDbType.NVarChar, 50);
                arrParam[5].Value = vType;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_AddLogApprovalRules : " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// This method is for sending values to procedure for updating Approval Rule status
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean UpdateApprovalRules(int vRequestBy, int vApprovedBy, int vPriority,int vRuleId)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spUpdateExpApprovalRules";

                SqlParameter[] arrParam = new SqlParameter[4];
                arrParam[0] = new SqlParameter("@vRequestBy", SqlDbType.BigInt);
                arrParam[0].Value = vRequestBy;
                arrParam[1] = new SqlParameter("@vApprovedBy", SqlDbType.BigInt);
                arrParam[1].Value = vApprovedBy;
                arrParam[2] = new SqlParameter("@vPriority", SqlDbType.Int);
                arrParam[2].Value = vPriority;
                arrParam[3] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[3].Value = vRuleId;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_UpdateApprovalRules : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for updating Approval Rule Master
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean UpdateApproveRuleMaster(int vRuleId,String vRuleName, int vUpdtBy, DateTime vUpdtOn, int vType)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spUpdateExpApprRuleMaster";

                SqlParameter[] arrParam = new SqlParameter[5];
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;
                arrParam[1] = new SqlParameter("@vRuleName", SqlDbType.NVarChar, 50);
                arrParam[1].Value = vRuleName;
                arrParam[2] = new SqlParameter("@UpdtBy", SqlDbType.BigInt);
                arrParam[2].Value = vUpdtBy;
                arrParam[3] = new SqlParameter("@UpdtOn", SqlDbType.DateTime);
                // The update time uses the same whole-second string conversion as the create path.
                arrParam[3].Value = vUpdtOn.ToString("yyyy-MM-dd HH:mm:ss");
                arrParam[4] = new SqlParameter("@Type", SqlDbType.Int);
                arrParam[4].Value = vType;


                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_UpdateApproveRuleMaster : " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method is for sending values to procedure for updating Approvalrulemaster RequestBy
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean UpdateApproveRuleRequestBy(int vRuleId, int vRequestBy)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spUpdateExpApprRuleRequestBy";

                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;
                arrParam[1] = new SqlParameter("@vRequestBy", SqlDbType.BigInt);
                arrParam[1].Value = vRequestBy;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_UpdateApproveRuleRequestBy : " + e.Message;
                return false;
            }
        }
        /// <summary>
        /// This method is for sending values to procedure for deleting Approval Rule
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean DeleteApprovalRules(int vRequestBy, int vApprovedBy, int vRuleId)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spDeleteExpApprovalRules";

                SqlParameter[] arrParam = new SqlParameter[3];
                // The rule, requester and approver together pick out the entry to delete.
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;
                arrParam[1] = new SqlParameter("@vRequestBy", SqlDbType.BigInt);
                arrParam[1].Value = vRequestBy;
                arrParam[2] = new SqlParameter("@vApprovedBy", SqlDbType.BigInt);
                arrParam[2].Value = vApprovedBy;

                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_DeleteApprovalRules : " + e.Message;
                return false;
            }
        }


        /// <summary>
        /// This method is for sending values to procedure for storing Approval Action Log
        /// </summary>
        /// <returns>This method returns a boolean value to indicate that values were successfully saved.</returns>
        public Boolean AddExpActionLog(int vEmpId, int vActionBy, DateTime vActionOn, int vActionStatus)
        {
            try
            {
                ClearErrors();
                String strSqlProcName = "spAddExpActionLog";
                SqlParameter[] arrParam = new SqlParameter[4];
                arrParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                arrParam[0].Value = vEmpId;
                arrParam[1] = new SqlParameter("@ActionBy", SqlDbType.BigInt);
                arrParam[1].Value = vActionBy;
                arrParam[2] = new SqlParameter("@ActionOn", SqlDbType.DateTime);
                // As elsewhere, sub-second precision is lost when the time is formatted to text.
                // @ActionStatus is a TinyInt, so it only takes 0 to 255. A larger int makes the
                // call throw, and the method then returns false with ErrorFlag set.
                arrParam[2].Value = vActionOn.ToString("yyyy-MM-dd HH:mm:ss");
                arrParam[3] = new SqlParameter("@ActionStatus", SqlDbType.TinyInt);
                arrParam[3].Value = vActionStatus;


                objSql.ExecuteNonQuery(objSql.connString(), CommandType.StoredProcedure, strSqlProcName, arrParam);
                return true;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "DB_AddExpActionLog : " + e.Message;
                return false;
            }

        }



        /// <summary>
        /// This method is used to retrieve the ApproveRule data from database
        /// </summary>
        /// <returns>This method returns the datatable consisting of the data which is needed.</returns>
        public DataTable GetExpRuleDetailApprovedBy(int vRuleId)
        {
            // The method name says ApprovedBy, but it calls the RequestBy procedure and fills a
            // RequestBy column. Callers get the columns defined here.
            SqlConnection con = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("RequestBy", typeof(int));
                dt.Columns.Add("RoleName", typeof(string));

                String strSqlProcName = "spGetExpRuleDetailRequestBy";
                /// <summary>
                /// calling OpenDatabaseConnection for opening database connection
                /// </summary>
                con = objSql.OpenDatabaseConnection();
                /// <summary>
                /// passing the datas which are to be sent to the database
                /// </summary>
                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@vRuleId", SqlDbType.BigInt);
                arrParam[0].Value = vRuleId;

                SqlDataReader rdr;
                rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                while (rdr.Read())
                {
                    // Only two fields are taken from each row, in the order RequestBy then
                    // RoleName, to match the columns declared above.
                    dt.Rows.Add(new Object[] { Convert.ToInt32(rdr["RequestBy"]),rdr["RoleName"]});
                }
                rdr.Close();
                return dt;

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_GetExpRuleDetailApprovedBy:- " + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(con);
            }

        }


        /// <summary>
        /// This method is used to retrieve the ApprovalRule data from database
        /// </summary>
        /// <returns>This method returns the datatable consisting of the data which is needed.</returns>
        public DataTable PopulateApprovalRuleSearch(int vTLAttApprId, int vlimit, string vMode, string vSearchString, string vOrderCol)
        {
            SqlConnection con = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id", typeof(int));
                dt.Columns.Add("RuleName", typeof(string));
                dt.Columns.Add("CreatedBy");
                dt.Columns.Add("CreatedOn");
                dt.Columns.Add("UpdatedBy");
                dt.Columns.Add("UpdatedOn");
                dt.Columns.Add("Type");


                // The four modes pair with four procedures. "First" and "Next" list rules;
                // "SFirst" and "SNext" also filter on vSearchString. The "Next" modes pass
                // vTLAttApprId as @vAttApprId so the procedure can continue from that point.
                SqlParameter[] arrParam = null;
                string strSqlProcName = "";

                // Any vMode other than the four cases leaves the procedure name empty and arrParam
                // null. The ExecuteReader call below then fails, and the method returns null with
                // ErrorFlag set.
                switch (vMode)
                {
                    case "First":
                        strSqlProcName = "spGetFirstExpApprRules";
                        arrParam = new SqlParameter[2];
                        // vOrderCol is passed as a value parameter capped at 50 characters. How it
                        // is used for sorting is up to the procedure.
                        arrParam[0] = new SqlParameter("@vOrderCol", SqlDbType.NVarChar, 50);
                        arrParam[0].Value = vOrderCol;
                        arrParam[1] = new SqlParameter("@vLimit", SqlDbType.BigInt);
                        arrParam[1].Value = vlimit;

                        break;

                    case "SFirst":
                        strSqlProcName = "spSearchFirstExpApprRules";
                        arrParam = new SqlParameter[4];
                        arrParam[0] = new SqlParameter("@vAttApprId", SqlDbType.BigInt);
                        arrParam[0].Value = vTLAttApprId;
                        arrParam[1] = new SqlParameter("@vSearchString", SqlDbType.NVarChar, 50);
                        arrParam[1].Value = vSearchString;
                        arrParam[2] = new SqlParameter("@vOrderCol", SqlDbType.NVarChar, 50);
                        arrParam[2].Value = vOrderCol;
                        arrParam[3] = new SqlParameter("@vLimit", SqlDbType.BigInt);
                        arrParam[3].Value = vlimit;

                        break;
                    
                    case "Next":
                        strSqlProcName = "spGetNextExpApprRules";
                        arrParam = new SqlParameter[3];
                        arrParam[0] = new SqlParameter("@vAttApprId", SqlDbType.BigInt);
                        arrParam[0].Value = vTLAttApprId;
                        arrParam[1] = new SqlParameter("@vOrderCol", SqlDbType.NVarChar, 50);
                        arrParam[1].Value = vOrderCol;
                        arrParam[2] = new SqlParameter("@vLimit", SqlDbType.BigInt);
                        arrParam[2].Value = vlimit;

                        break;

                    case "SNext":
                        strSqlProcName = "spSearchNextExpApprRules";
                        arrParam = new SqlParameter[4];
                        arrParam[0] = new SqlParameter("@vAttApprId", SqlDbType.BigInt);
                        arrParam[0].Value = vTLAttApprId;
                        arrParam[1] = new SqlParameter("@vSearchString", SqlDbType.NVarChar, 50);
                        arrParam[1].Value = vSearchString;
                        arrParam[2] = new SqlParameter("@vOrderCol", SqlDbType.NVarChar, 50);
                        arrParam[2].Value = vOrderCol;
                        arrParam[3] = new SqlParameter("@vLimit", SqlDbType.BigInt);
                        arrParam[3].Value = vlimit;

                        break;
                }

                /// <summary>
                /// calling OpenDatabaseConnection for opening database connection
                /// </summary>
                con = objSql.OpenDatabaseConnection();

                SqlDataReader rdr;
                rdr = objSql.ExecuteReader(con, CommandType.StoredProcedure, strSqlProcName, arrParam);
                while (rdr.Read())
                {

                    // This adds a Type column compared with PopulateApprovalRule. The date
                    // formatting and DBNull behaviour are the same.
                    dt.Rows.Add(new Object[] {Convert.ToInt32 (rdr["Id"]),
                        rdr["RuleName"],rdr["CreatedBy"],
                        Convert.ToDateTime (rdr["CreatedOn"]).ToString("dd/MM/yyyy HH:mm:ss"),
                        rdr["UpdatedBy"],Convert.ToDateTime (rdr["UpdatedOn"]).ToString("dd/MM/yyyy HH:mm:ss"),
                       rdr["Type"]});
                }
                rdr.Close();
                return dt;

            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                // This error text reuses the PopulateApprovalRule prefix, so the log does not show
                // which of the two list methods failed.
                this.vErrorLog = "db_PopulateApprovalRule:- " + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(con);
            }

        }

    }

}
