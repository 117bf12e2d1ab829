/*
 * Reads and writes expense, fuel, petty-cash, BP-number and credit-card request data for one
 * account by calling stored procedures, plus one scalar SQL function, through the SQL helper built
 * in the constructor. Each method follows one of two paths: it either runs a single ExecuteScalar
 * or ExecuteNonQuery against the helper's connection string, or it opens a connection, copies a
 * SqlDataReader row by row into a DataTable with hand-built columns and closes the connection in
 * finally. Every query method catches any exception, records it in ErrorFlag and ErrorLog, and
 * returns a fallback value (null, 0, empty string, false or a fixed date). Callers must therefore
 * read ErrorFlag to tell a failure from a real empty or zero result. Some methods call ClearErrors
 * on entry and others do not, so the error state can carry over from an earlier call into a later
 * one.
 */
namespace BeldeRix
{

    using System;
    using System.Data;
    using System.Data.SqlClient;

    public partial class ExpDataHelper
    {
        /// <summary>
        /// Shared helper that supplies the connection string, opens and closes connections and runs
        /// every command in this class; it is bound to the account id given to the constructor.
        /// </summary>
        private Core.ClsSQLHelper ocSql;
        private int cAccountId;
        /// <summary>
        /// Error state shared by every method: set to true together with a message in cErrorLog
        /// whenever a database call throws, and reset only by ClearErrors or the property setters.
        /// </summary>
        private bool cErrorFlag;
        private string cErrorLog;
        private int cLocaleId;
        private global::Common.clsComman ocCommon;
        public int LocaleId
        {
            get { return cLocaleId; }
            set { cLocaleId = value; }
        }

        /// <summary>
        /// Resets the shared error state; most methods call this first, so ErrorFlag after such a
        /// call reflects only that call.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        /// <summary>
        /// Callers check this after each call, because the methods swallow exceptions and return
        /// fallback values that can look like valid data.
        /// </summary>
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        /// <summary>
        /// Holds the message of the last failure, prefixed with a short tag naming where it
        /// happened, followed by the exception message.
        /// </summary>
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        Organization.Branch ObjBranch = null;

        /// <summary>
        /// Creates the SQL helper and the other account-scoped helpers with the same account id, so
        /// every query here runs in that account's context.
        /// </summary>
        public ExpDataHelper(int AccountId)
        {
            cAccountId = AccountId;
            ocSql = new Core.ClsSQLHelper(AccountId);
            ocCommon = new global::Common.clsComman(AccountId);
            ObjBranch = new Organization.Branch(AccountId);
        }

        /// <summary>
        /// Returns a request's total amount from a stored procedure, or 0 on failure. It does not
        /// call ClearErrors first, so an error flag left by an earlier call stays set even when
        /// this call succeeds.
        /// </summary>
        public decimal GetExpFuelReqTotalAmtById(int vExpFuelReqId)
        {
            try
            {
                string lstrSPName = "spGetExpFuelReqTotalAmtById";

                SqlParameter[] parameters = new SqlParameter[1];
                // The id is sent as BigInt even though the C# argument is int; any int value fits.
                parameters[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelReqId;

                // Convert.ToDecimal turns a null scalar into 0 but throws on DBNull, and that
                // exception lands in the catch, which also returns 0.
                decimal vTotalAmt = Convert.ToDecimal(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));

                return vTotalAmt;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpApprovalFlag :" + e.Message;
                return 0;
            }
        }
        #region get_approval_flag

        /// <summary>
        /// Loads one page of expense and fuel requests awaiting approval by the given user,
        /// filtered by status. vMode "First" runs the plain listing, and "SFirst" runs the search
        /// variant with vSearchString as an extra parameter. Returns null on failure.
        /// </summary>
        public DataTable GetApprovalExpenseFuelRequests(int pStatus, int plimit, int pPageNo, int vUserId,string vMode,string vSearchString)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                // Column order here must match the positional values in the Rows.Add call below,
                // because DataRow values are assigned by position and not by name.
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpFuelReqId", typeof(int));
                dt.Columns.Add("EmpId", typeof(int));
                dt.Columns.Add("EmpCode");
                dt.Columns.Add("FirstName");
                dt.Columns.Add("LastName");
                dt.Columns.Add("ExpFuelId", typeof(int));
                dt.Columns.Add("ExpFuelDate", typeof(DateTime));
                dt.Columns.Add("STATUS", typeof(int));
                dt.Columns.Add("ReqType");
                dt.Columns.Add("ExpFuelAmt", typeof(double));
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("JobRoleName");

                string lstrSPName = string.Empty;
                SqlParameter[] parameters = null;
                // Any vMode other than "First" or "SFirst" leaves the procedure name empty and the
                // parameter array null; the call then fails inside the helper and the method
                // returns null with ErrorFlag set.
                switch (vMode)
                {
                    case "First":
                        lstrSPName = "spGetApprovalExpenseFuelRequests";
                        parameters = new SqlParameter[4];
                        parameters[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        parameters[0].Value = plimit;
                        parameters[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        parameters[1].Value = pPageNo;
                        parameters[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        parameters[2].Value = pStatus;
                        parameters[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        parameters[3].Value = vUserId;
                        break;
                    case "SFirst":
                        lstrSPName = "spGetSearchApprovalExpenseFuelRequests";
                        parameters = new SqlParameter[5];
                        parameters[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        parameters[0].Value = plimit;
                        parameters[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        parameters[1].Value = pPageNo;
                        parameters[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        parameters[2].Value = pStatus;
                        parameters[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        parameters[3].Value = vUserId;
                        // The search text is capped at 50 characters by the NVarChar(50) parameter
                        // size.
                        parameters[4] = new SqlParameter("@SearchString", SqlDbType.NVarChar,50);
                        parameters[4].Value = vSearchString;
                        break;
                }
                // The connection is opened only after the parameters are built, and the finally
                // block closes it on both success and failure.
                objsqlconn = ocSql.OpenDatabaseConnection();

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure,
                    lstrSPName, parameters);
                while (dtr.Read())
                {
                    // Reader columns are renamed on the way in: ExpReqId becomes ExpFuelReqId,
                    // ExpDate becomes ExpFuelDate and Amt becomes ExpFuelAmt. The date is
                    // formatted to a yyyy-MM-dd string and the DateTime column converts it back,
                    // so a reader value of 14:30 on some day is stored as midnight of that day.
                    dt.Rows.Add(dtr["ExpReqId"], dtr["EmpId"], dtr["EmpCode"], dtr["FirstName"],
                        dtr["LastName"], dtr["ExpFuelId"],
                        Convert.ToDateTime(dtr["ExpDate"]).ToString(("yyyy-MM-dd")), dtr["STATUS"], dtr["ReqType"], dtr["Amt"],
                        dtr["JobRoleId"],dtr["JobRoleName"]);
                }
                dtr.Close();
                // A query that finds no rows returns an empty table with all twelve columns, not
                // null; null means an exception was caught.
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpenseFuelRequests :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Returns the ActionBy and ActionStatus rows from the action-log procedure that matches
        /// the request type, for one employee and request id. Returns null on failure.
        /// </summary>
        public DataTable GetLastActionLog(int vEmpId,int vExpId,int vReqType)
        {
            SqlConnection objsqlconn = null;
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ActionBy");
                dt.Columns.Add("ActionByStatus");

                string lstrSPName = "";
                // Expense and PettyCash requests share one log procedure, and Fuel, BpNumber and
                // CreditCard each have their own. Any other request type leaves the procedure name
                // empty, which makes the call fail and return null.
                if (vReqType == (int)ExpFuelEnum.ReqType.Expense || vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                {
                    lstrSPName = "sp_GetExpLastActionLog";

                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                {
                    lstrSPName = "sp_GetFuelLastActionLog";
                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                {
                    lstrSPName = "sp_GetBPNoLastActionLog";
                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                {
                    lstrSPName = "sp_GetCreditCardLastActionLog";
                }
               
                // The same two parameters are sent whichever procedure was chosen, so every log
                // procedure must accept @EmpId and @ExpId.
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;
                parameters[1] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                parameters[1].Value = vExpId;

                objsqlconn = ocSql.OpenDatabaseConnection();
                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure,
                    lstrSPName, parameters);
                while (dtr.Read())
                {
                    // The reader's ActionStatus column is stored in the table's ActionByStatus
                    // column.
                    dt.Rows.Add(dtr["ActionBy"], dtr["ActionStatus"]);
                }
                dtr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetLastActionLog :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }

        }

        /// <summary>
        /// Returns the approver rows (EmpId and Priority) for an employee and request type, in the
        /// order the procedure returns them. Returns null on failure.
        /// </summary>
        public DataTable GetApprovalList(int vEmpId,int vReqType)
        {
            SqlConnection objsqlconn = null;
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("Priority");


                string lstrSPName = "sp_GetApprovelList";
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;
                parameters[1] = new SqlParameter("@ReqType", SqlDbType.Int);
                parameters[1].Value = vReqType;

                
                objsqlconn = ocSql.OpenDatabaseConnection();
                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure,
                    lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["EmpId"], dtr["Priority"]);
                }
                dtr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetApprovalList :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }

        }

        /// <summary>
        /// Returns the date of a request master record. On failure it returns a fixed fallback
        /// date, which callers can tell apart from real data only through ErrorFlag.
        /// </summary>
        public DateTime GetExpFuelReqMastDateById(int vExpFuleReqMastId)
        {
            try
            {
                this.ClearErrors();
                string lstrSPName = "sp_GetExpFuelReqMastDateById";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@ExpFuleReqMastId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuleReqMastId;

                // Convert.ToDateTime maps a null scalar to DateTime.MinValue and throws on DBNull;
                // a throw falls through to the fixed fallback date in the catch.
                DateTime vExpFuelDate = Convert.ToDateTime(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));
                return vExpFuelDate;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpFuelReqMastDateById :" + e.Message;
                return Convert.ToDateTime("1900-01-01");
            }
        }

        /// <summary>
        /// Returns an employee's e-mail address, or an empty string on failure.
        /// </summary>
        public string GetEmpEmailById(int vEmpId)
        {
            try
            {
                this.ClearErrors();
                string lstrSPName = "spGetEmpEmailById";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;

                // Convert.ToString returns an empty string for both a null result and DBNull, so a
                // missing address and a failed call both give an empty string; only ErrorFlag
                // tells them apart.
                string vEmpEmail = Convert.ToString(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));

                return vEmpEmail;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpEmailById :" + e.Message;
                return "";
            }
        }

        /// <summary>
        /// Loads the ActionBy and ActionStatus pairs for a request id from the credit-card detail
        /// action-status procedure and stores them in the EmpId and Status columns. Returns null on
        /// failure.
        /// </summary>
        public DataTable GetAllCCdetActStatusBpNoByExpFuelId(int vExpFuelId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("Status");

                string lstrSPName = "sp_GetAllCCDetActionStatusByExpFuelId";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                // The parameter array is allocated before the connection is opened and filled
                // afterwards; the order does not matter because nothing runs until ExecuteReader
                // is called.
                parameters[0] = new SqlParameter("@ExpFuelId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["ActionBy"], dtr["ActionStatus"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAllCCdetActStatusBpNoByExpFuelId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Same shape as the method above, but reads from the BP-number action-status procedure.
        /// </summary>
        public DataTable GetAllActStatusBpNoByExpFuelId(int vExpFuelId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("Status");

                string lstrSPName = "sp_GetAllBpNoActionStatusByExpFuelId";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                parameters[0] = new SqlParameter("@ExpFuelId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["ActionBy"], dtr["ActionStatus"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAllActStatusBpNoByExpFuelId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Same shape again, but reads from the expense-detail action-status procedure.
        /// </summary>
        public DataTable GetAllExpenseActStatusByExpFuelId(int vExpFuelId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("Status");

                string lstrSPName = "sp_GetAllExpenseDetActionStatusByExpFuelId";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                parameters[0] = new SqlParameter("@ExpFuelId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["ActionBy"], dtr["ActionStatus"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetAllExpenseActStatusByExpFuelId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Same shape again, but reads from the procedure that returns the latest action status for
        /// the request id.
        /// </summary>
        public DataTable GetAllActStatusByExpFuelId(int vExpFuelId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("Status");

                string lstrSPName = "sp_GetLastActionStatusByExpFuelId";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                parameters[0] = new SqlParameter("@ExpFuelId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["ActionBy"], dtr["ActionStatus"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetLastActStatisByExpFuelId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }


        #endregion get_approval_flag

        #region Expense Request 



        /// <summary>
        /// Loads one page of requests of a single request type for a user and status. Like
        /// GetApprovalExpenseFuelRequests, "First" runs the plain listing, "SFirst" runs the search
        /// variant, and any other mode fails and returns null.
        /// </summary>
        public DataTable GetExpFuelBpNoReqByReqType(int pStatus, int plimit, int pPageNo, int vUserId, int vReqType,string vSearchString,string vMode)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {

                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpFuelReqId", typeof(int));
                dt.Columns.Add("EmpId", typeof(int));
                dt.Columns.Add("EmpCode");
                dt.Columns.Add("FirstName");
                dt.Columns.Add("LastName");
                dt.Columns.Add("ExpFuelId", typeof(int));
                dt.Columns.Add("ExpFuelDate", typeof(DateTime));
                dt.Columns.Add("STATUS", typeof(int));
                dt.Columns.Add("ReqType");
                dt.Columns.Add("ExpFuelAmt", typeof(double));
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("JobRoleName");

                string lstrSPName = string.Empty;
                SqlParameter[] parameters = null;
                switch (vMode)
                {
                    case "First":
                        lstrSPName = "spGetExpenseFuelRequestsByReqType";
                        parameters = new SqlParameter[5];
                        parameters[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        parameters[0].Value = plimit;
                        parameters[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        parameters[1].Value = pPageNo;
                        parameters[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        parameters[2].Value = pStatus;
                        parameters[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        parameters[3].Value = vUserId;
                        // The request type is the fifth parameter here and the sixth in the search
                        // branch; this is harmless because SqlParameters are matched to the
                        // procedure by name, not by position.
                        parameters[4] = new SqlParameter("@ReqType", SqlDbType.Int);
                        parameters[4].Value = vReqType;
                        break;
                    case "SFirst":
                        lstrSPName = "spGetSearchExpFuelBpNoReqByReqType";
                        parameters = new SqlParameter[6];
                        parameters[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        parameters[0].Value = plimit;
                        parameters[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        parameters[1].Value = pPageNo;
                        parameters[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        parameters[2].Value = pStatus;
                        parameters[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        parameters[3].Value = vUserId;
                        parameters[4] = new SqlParameter("@SearchString", SqlDbType.NVarChar,50);
                        parameters[4].Value = vSearchString;
                        parameters[5] = new SqlParameter("@ReqType", SqlDbType.Int);
                        parameters[5].Value = vReqType;
                        break;
                }
                objsqlconn = ocSql.OpenDatabaseConnection();

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure,
                    lstrSPName, parameters);
                while (dtr.Read())
                {
                    // The column mapping and the date truncation to midnight are the same as in
                    // GetApprovalExpenseFuelRequests, so both listings yield tables with the same
                    // layout.
                    dt.Rows.Add(dtr["ExpReqId"], dtr["EmpId"], dtr["EmpCode"], dtr["FirstName"],
                        dtr["LastName"], dtr["ExpFuelId"],
                        Convert.ToDateTime(dtr["ExpDate"]).ToString(("yyyy-MM-dd")), dtr["STATUS"],
                        dtr["ReqType"], dtr["Amt"], dtr["JobRoleId"], dtr["JobRoleName"]);
                }
                dtr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpFuelBpNoReqByReqType :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Returns every request-type row as Id and Name pairs from a procedure that takes no
        /// parameters. Returns null on failure.
        /// </summary>
        public DataTable GetRequestTypeMaster()
        {
            SqlConnection objsqlconn = null;
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id");
                dt.Columns.Add("Name");

                string lstrSPName = "sp_GetReqTypeMaster";

                objsqlconn = ocSql.OpenDatabaseConnection();
                // A null parameter array is passed because the procedure has no arguments.
                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure,
                    lstrSPName, null);
                while (dtr.Read())
                {
                    // The lowercase "id" still finds a column named Id, because SqlDataReader name
                    // lookup falls back to a case-insensitive match.
                    dt.Rows.Add(dtr["id"], dtr["Name"]);
                }
                dtr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetRequestTypeMater :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }

        }

        /// <summary>
        /// Returns the stored file name of an expense item detail, or an empty string if it is
        /// missing or the call fails. It does not call ClearErrors first.
        /// </summary>
        public string GetExpItmFileNameById(int vExpItmeId)
        {
            try
            {
                string lstrSPName = "sp_GetExpItmFileNameById";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@ExpItmDetId", SqlDbType.BigInt);
                parameters[0].Value = vExpItmeId;

                string vFileName = Convert.ToString(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));

                return vFileName;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOldExpItmDetFileName :" + e.Message;
                return "";
            }
        }

        /// <summary>
        /// Returns the file name kept for the given old expense item id, with the same empty-string
        /// fallback; it also leaves earlier error state untouched.
        /// </summary>
        public string GetOldExpItmDetFileName(int OldExpItmeId)
        {
            try
            {
                string lstrSPName = "sp_GetOldExpItmDetFileName";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@OldExpItmeId", SqlDbType.BigInt);
                parameters[0].Value = OldExpItmeId;

                string vFileName = Convert.ToString(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));

                return vFileName;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetOldExpItmDetFileName :" + e.Message;
                return "";
            }
        }

        public double GetExpItemDetOldAmtById(int vExpItemDetId)
        {
            try
            {
                this.ClearErrors();
                string lstrSPName = "sp_GetExpItemDetOldAmtById";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@ExpItemDetId", SqlDbType.BigInt);
                parameters[0].Value = vExpItemDetId;

                double vAmt = Convert.ToDouble(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));
                return vAmt;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpItemDetOldAmtById :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns the count the procedure reports for the employee's BP-number requests; callers
        /// can treat any value above 0 as "exists". A failed call also returns 0, so check
        /// ErrorFlag before concluding that none exist.
        /// </summary>
        public int CheckEmpBPNoReqExit(int vEmpId)
        {
            try
            {
                string lstrSPName = "sp_CheckEmpBPNoReqExit";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                // The doubled semicolon is an empty statement and has no effect.
                parameters[0].Value = vEmpId; ;

                int vCount = Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                    parameters));

                return vCount;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckEmpBPNoReqExit :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Calls a scalar SQL function rather than a stored procedure, so the command type is Text
        /// and the values are bound to the named placeholders in the SELECT. The integer it returns
        /// is passed through unchanged, and 0 is returned on failure.
        /// </summary>
        public int GetExpApprovalFlag(int vEmpId, int vUserId, int vType)
        {
            try
            {
                // The text holds only @ placeholders; every value arrives through SqlParameters,
                // so nothing from the arguments is concatenated into the SQL.
                string lstrSPName = "SELECT [dbo].[GetExpApprovalEmpIds](@EmpId,@UserId,@Type)";

                SqlParameter[] parameters = new SqlParameter[3];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;
                parameters[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                parameters[1].Value = vUserId;
                parameters[2] = new SqlParameter("@Type", SqlDbType.Int);
                parameters[2].Value = vType;

                int vResult = Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), CommandType.Text, lstrSPName,
                    parameters));
                return vResult;

            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpApprovalFlag :" + e.Message;
                return 0;
            }

        }

        /// <summary>
        /// Deletes one expense item detail under a request master. Returns true once the procedure
        /// has run without throwing, even if it matched no row, and false on an exception.
        /// </summary>
        public bool DeleleExpItemDetailsById(int vExpFueReqMastlId, int vEmpItmDetId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                string lstrSPName = "sp_DelExpItemDetailsById";

                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@ExpFueRqeMastId", SqlDbType.BigInt);
                parameters[0].Value = vExpFueReqMastlId;
                parameters[1] = new SqlParameter("@ExpItmDetId", SqlDbType.BigInt);
                parameters[1].Value = vEmpItmDetId;

                // Runs on the helper's connection string rather than on an opened SqlConnection,
                // so the SqlConnection declared above is never opened or closed here.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                   parameters);

                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleleExpItemDetailsById :" + e.Message;
                return false;
            }
        }
        #region BPNO
        /// <summary>
        /// Loads an employee's bank details together with name, branch, job role and e-mail, for
        /// BP-number use. Returns null on failure.
        /// </summary>
        public DataTable GetBPNEmpBankData(int vEmpId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("BankName");
                dt.Columns.Add("AccountNo");
                dt.Columns.Add("SortCode");
                dt.Columns.Add("EmpName");
                dt.Columns.Add("BranchName");
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("JobRoleName");
                dt.Columns.Add("Email");
                dt.Columns.Add("AccountName");

                string lstrSPName = "sp_GetBPNEmpBankData";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    // Reader names differ from the table's: Id becomes EmpId, Name becomes
                    // EmpName, Branch_Name becomes BranchName and jobRole becomes JobRoleId. The
                    // ten values must stay in the order the columns were added above.
                    dt.Rows.Add(dtr["Id"], dtr["BankName"], dtr["AccountNo"], dtr["SortCode"], dtr["Name"], dtr["Branch_Name"], dtr["jobRole"],
                        dtr["jobrolename"], dtr["email"], dtr["AccountName"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetBPNEmpBankData : " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }

        /// <summary>
        /// Produces the same ten-column layout and mapping as GetBPNEmpBankData, but reads from a
        /// different procedure; both can feed the same consumer.
        /// </summary>
        public DataTable GetEmpBankDataForBPNo(int vEmpId)
        {
            SqlConnection objsqlconn = new SqlConnection();
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("EmpId");
                dt.Columns.Add("BankName");
                dt.Columns.Add("AccountNo");
                dt.Columns.Add("SortCode");
                dt.Columns.Add("EmpName");
                dt.Columns.Add("BranchName");
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("JobRoleName");
                dt.Columns.Add("Email");
				dt.Columns.Add("AccountName");
                string lstrSPName = "sp_GetEmpBankDataForBPNo";
                SqlParameter[] parameters = new SqlParameter[1];

                objsqlconn = ocSql.OpenDatabaseConnection();

                parameters[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                parameters[0].Value = vEmpId;

                SqlDataReader dtr = ocSql.ExecuteReader(objsqlconn, CommandType.StoredProcedure, lstrSPName, parameters);
                while (dtr.Read())
                {
                    dt.Rows.Add(dtr["Id"], dtr["BankName"], dtr["AccountNo"], dtr["SortCode"], dtr["Name"], dtr["Branch_Name"],
                        dtr["jobRole"],dtr["jobrolename"], dtr["email"], dtr["AccountName"]);
                }
                dtr.Close();

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpBankDataForBPNo : " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(objsqlconn);
            }
        }
        /// <summary>
        /// Appends one BP-number action-log entry recording the status, the acting user and the
        /// time. Returns true when the procedure runs without throwing and false otherwise.
        /// </summary>
        public bool StoreBPNoActionLog(int vExpFuelReqId, int vReqStatus, int vCreatedBy, DateTime vCreatedOn)
        {
            try
            {
                this.ClearErrors();
                string lstrSPName = "sp_StoreBpNoActionLog";

                SqlParameter[] parameters = new SqlParameter[4];
                parameters[0] = new SqlParameter("@ExpFueReqMastId", SqlDbType.BigInt);
                parameters[0].Value = vExpFuelReqId;
                // TinyInt holds only values from 0 to 255, so any status written here must fall in
                // that range.
                parameters[1] = new SqlParameter("@ActionStatus", SqlDbType.TinyInt);
                parameters[1].Value = vReqStatus;
                parameters[2] = new SqlParameter("@ActionBy", SqlDbType.BigInt);
                parameters[2].Value = vCreatedBy;
                parameters[3] = new SqlParameter("@ActionOn", SqlDbType.DateTime);
                // The time is sent as a formatted string that ADO.NET converts to the DateTime
                // parameter type, so fractional seconds are dropped: 10:15:30.750 is stored as
                // 10:15:30.
                parameters[3].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");


                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, lstrSPName,
                   parameters);

                // True confirms only that no exception occurred, not that a row was inserted.
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreBPNoActionLog :" + e.Message;
                return false;
            }

        }
        #endregion BPNO

        #endregion
    }
}
