/*
 * Wraps the attendance database queries for one account. Each query method clears the error state,
 * runs one stored procedure through the account's Core.ClsSQLHelper, and returns either a scalar
 * or a DataTable built row by row from a reader. Failures are caught rather than thrown: the
 * method sets ErrorFlag and ErrorLog and returns a fallback value (the 1900-01-01 date, 0 or
 * null). Because 0 and that date can also be real results, callers must read ErrorFlag right after
 * the call, before the next call clears it. GetAttendaceStatusID turns numeric register statuses
 * into the letter codes the register table carries.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography;

#endregion

namespace BeldeRix
{
    public class AttDBHelper
    {
        /// <summary>
        /// Created once per instance with the account id, and every query in this class goes
        /// through it.
        /// </summary>
        private Core.ClsSQLHelper objSql;
        /// <summary>
        /// Reset by ClearErrors at the start of each query method, so together with vErrorLog it
        /// describes only the most recent call.
        /// </summary>
        private bool vErrorFlag;
        private string vErrorLog;
        private int vAccountId = 0;

        /// <summary>
        /// The account id is fixed here; every connection string and connection this instance uses
        /// comes from the helper built with it.
        /// </summary>
        public AttDBHelper(int AccountId)
        {
            vAccountId = AccountId;
            objSql = new Core.ClsSQLHelper(vAccountId);
        }

        /// <summary>
        /// Called first in every query method, so a failure from an earlier call never shows up as
        /// a failure of a later one.
        /// </summary>
        public void ClearErrors()
        {
            this.vErrorFlag = false;
            this.vErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get
            {
                return this.vErrorFlag;
            }
            set { this.vErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return this.vErrorLog; }
            set { this.vErrorLog = value; }
        }

        #region "Methods"

        /// <summary>
        /// Fetches an employee's birth date. On failure it returns midnight on 1900-01-01 with
        /// ErrorFlag set, so a caller that sees that date must check ErrorFlag to tell a failure
        /// from a stored value.
        /// </summary>
        public DateTime GetDOBUsingEmpId(
        int vEmpId)
        {
            DateTime sDobDt = new DateTime(1900, 01, 01, 00, 00, 00);
            try
            {
                this.ClearErrors();
                string spName = "spGetDOBUsingEmpId";

                SqlParameter[] parameters = new SqlParameter[1];
                // Declared as BigInt although the argument is an int, so the value widens without
                // loss.
                parameters[0] = new SqlParameter("@vEmpId",
                        SqlDbType.BigInt);
                parameters[0].Value = vEmpId;

                // A scalar that cannot be converted to a date throws, which lands in the catch and
                // returns the 1900-01-01 fallback.
                sDobDt = Convert.ToDateTime(objSql.ExecuteScalar(objSql.connString(), CommandType.StoredProcedure, spName, parameters));
                return sDobDt;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetDOBUsingEmpId :" + e.Message);
                return sDobDt;
            }
        }

        /// <summary>
        /// Reads the job role and ignore-break flag for an employee alone. The reader columns
        /// Designation_Id and IgnoreBreak are copied into JobRoleId and IgnorBreak, so this table
        /// has the same shape as the one from GetJobRoleEmpIdShId, and the caller reads either
        /// through those two names.
        /// </summary>
        public DataTable GetEmpJrIgnorBrStatus(
        int vEmpId)
        {
            SqlConnection dbConnect = null;
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("IgnorBreak");

                // Sent as command text with an EXEC and named placeholders, so the parameters
                // below are bound by name.
                string strSql = "EXEC spGetEmpJrIgnorBrStatus @EmpId";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.Int);
                parameters[0].Value = vEmpId;

                // Opened inside the try so the finally block closes whatever connection was
                // obtained, on success and on failure alike.
                dbConnect = objSql.OpenDatabaseConnection();
                SqlDataReader dr = objSql.ExecuteReader(dbConnect, CommandType.Text, strSql, parameters);
                while (dr.Read())
                {
                    // Every row the procedure returns is kept; the caller uses the last one.
                    dt.Rows.Add(new object[] { dr["Designation_Id"], dr["IgnoreBreak"] });
                }
                dr.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetEmpJrIgnorBrStatus :" + e.Message);
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(dbConnect);
            }
        }

        /// <summary>
        /// Same result shape as GetEmpJrIgnorBrStatus, but narrowed by shift and shift date as well
        /// as employee.
        /// </summary>
        public DataTable GetJobRoleEmpIdShId(
        int vEmpId, int vShiftId, DateTime vShiftDate)
        {
            SqlConnection dbConnect = null;
            try
            {
                this.ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("JobRoleId");
                dt.Columns.Add("IgnorBreak");

                string strSql = "EXEC spGetJobRoleEmpIdShId @EmpId, @ShiftId, @ShiftDate";

                SqlParameter[] parameters = new SqlParameter[3];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.Int);
                parameters[0].Value = vEmpId;
                parameters[1] = new SqlParameter("@ShiftId", SqlDbType.Int);
                parameters[1].Value = vShiftId;
                // The date goes over as a 10-character yyyy-MM-dd string, so the time of day is
                // dropped and any time on the same day gives the same lookup.
                parameters[2] = new SqlParameter("@ShiftDate", SqlDbType.VarChar, 10);
                parameters[2].Value = vShiftDate.ToString("yyyy-MM-dd");

                dbConnect = objSql.OpenDatabaseConnection();
                SqlDataReader dr = objSql.ExecuteReader(dbConnect, CommandType.Text, strSql, parameters);
                while (dr.Read())
                {
                    dt.Rows.Add(new object[] { dr["JobRoleId"], dr["IgnoreBreak"] });
                }
                dr.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetJobRoleEmpIdShId :" + e.Message);
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(dbConnect);
            }
        }

        /// <summary>
        /// Returns manual break minutes for an employee, shift and day. The value 0 serves both as
        /// a real result and as the failure value, which is why the caller checks ErrorFlag only
        /// when it sees 0.
        /// </summary>
        public int GetManualBreak(
        int vEmpId, int vShiftId, DateTime vCuDate)
        {
            try
            {
                this.ClearErrors();
                string spName = "EXEC spGetMBreakmin @EmpId, @ShiftId, @CuDate";

                SqlParameter[] parameters = new SqlParameter[3];
                parameters[0] = new SqlParameter("@EmpId", SqlDbType.Int);
                parameters[0].Value = vEmpId;
                parameters[1] = new SqlParameter("@ShiftId", SqlDbType.Int);
                parameters[1].Value = vShiftId;
                parameters[2] = new SqlParameter("@CuDate", SqlDbType.VarChar, 10);
                // Like the shift date above, only the day part reaches the procedure.
                parameters[2].Value = vCuDate.ToString("yyyy-MM-dd");

                return Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.Text, spName, parameters));
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetManualBreak :" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Loads the break out and in times recorded against one shift time record. The connection
        /// starts as a new, unopened SqlConnection so the finally block always receives an object
        /// even if opening fails.
        /// </summary>
        public DataTable GetBrTRByShTr(int vShTrId)
        {
            DataTable dt = new DataTable();
            SqlConnection dbConnect = new SqlConnection();
            try
            {
                this.ClearErrors();

                // Typed columns make the later Convert.ToDateTime calls in the caller read
                // DateTime values directly.
                dt.Columns.Add("BreakId").DataType = System.Type.GetType("System.Int32");
                dt.Columns.Add("BOutTime").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("BInTime").DataType = System.Type.GetType("System.DateTime");

                string strSql = "EXEC spGetBrTRByShTr @ShTrId";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@ShTrId", SqlDbType.Int);
                parameters[0].Value = vShTrId;

                dbConnect = objSql.OpenDatabaseConnection();
                SqlDataReader dr = objSql.ExecuteReader(dbConnect, CommandType.Text, strSql, parameters);
                while (dr.Read())
                {
                    // Both times are formatted to minute precision and the typed columns convert
                    // them back to DateTime, so seconds are dropped before the caller sums break
                    // minutes.
                    dt.Rows.Add(new object[] { dr["Break_id"], 
                        Convert.ToDateTime(dr["BreakOut"]).ToString("yyyy/MM/dd HH:mm"),
                        Convert.ToDateTime(dr["BreakIn"]).ToString("yyyy/MM/dd HH:mm") });
                }
                dr.Close();
                return dt;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "GetBreakTimeRecord db:" + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(dbConnect);
            }
        }

        /// <summary>
        /// Returns a branch's visibility status. The value 0 is both a possible answer and the
        /// failure value.
        /// </summary>
        public int CheckVisibilityStatus(
        int vBrachId)
        {
            try
            {
                this.ClearErrors();
                string spName = "EXEC spCheckVisibilityStatus @BranchId";

                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = new SqlParameter("@BranchId", SqlDbType.Int);
                parameters[0].Value = vBrachId;

                return Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.Text, spName, parameters));
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_CheckVisibilityStatus :" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads an account-wide flag with no parameters; the caller treats 1 as switching manual
        /// break minutes on.
        /// </summary>
        public int GetMBreakFlag()
        {
            try
            {
                this.ClearErrors();
                string spName = "spGetMBreakFlag";

                // Null is passed as the parameter array because this procedure takes no arguments.
                return Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.StoredProcedure, spName, null));
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetMBreakFlag :" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads the holiday display flag; on failure it returns 0 with ErrorFlag set.
        /// </summary>
        public int GetHolidayShowFlag()
        {
            try
            {
                this.ClearErrors();
                string spName = "EXEC spGetHolidayShowFlag";

                return Convert.ToInt32(objSql.ExecuteScalar(objSql.connString(), CommandType.Text, spName, null));
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = ("DB_GetHolidayShowFlag :" + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Loads shift time records between two dates for the employees listed in vEmpID, an XML
        /// string passed straight through as an Xml parameter. Missing branch and rounded times are
        /// replaced with defaults, so the caller can convert every cell without checking for
        /// DBNull.
        /// </summary>
        public DataTable GetShiftTimeRecordData(
        DateTime pFromDate, DateTime pToDate, string vEmpID)
        {
            DataTable dt = new DataTable();
            SqlConnection dbConnect = new SqlConnection();

            try
            {
                this.ClearErrors();

                dt.Columns.Add("TRId");
                dt.Columns.Add("EmpId");
                dt.Columns.Add("AttRegId");
                // TRDate, InTime, OutTime, RInTime and ROutTime are typed as DateTime so the
                // caller can compare and subtract them; the other columns keep the default string
                // type.
                dt.Columns.Add("TRDate").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("InTime").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("OutTime").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("Defaulter");
                dt.Columns.Add("Approved");
                dt.Columns.Add("Valid_Entry");
                dt.Columns.Add("ChangeStatus_Id");
                dt.Columns.Add("ShiftId");
                dt.Columns.Add("SInTime");
                dt.Columns.Add("SOutTime");
                dt.Columns.Add("PlusDay");
                dt.Columns.Add("BranchId");
                dt.Columns.Add("Remark");
                dt.Columns.Add("RInTime").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("ROutTime").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("ShiftName");

                string spName = "spGetEmpShiftTimeRecordData";

                SqlParameter[] parameters = new SqlParameter[3];
                // The dates are sent as invariant yyyy-MM-dd HH:mm:ss strings into DateTime
                // parameters, keeping the time of day.
                parameters[0] = new SqlParameter("@FromDate",
                        SqlDbType.DateTime);
                parameters[0].Value = pFromDate.ToString("yyyy-MM-dd HH:mm:ss"); // 2009-06-09 00:00:00.000

                parameters[1] = new SqlParameter("@ToDate",
                        SqlDbType.DateTime);
                parameters[1].Value = pToDate.ToString("yyyy-MM-dd HH:mm:ss");

                parameters[2] = new SqlParameter("@EmpID",
                        SqlDbType.Xml);
                parameters[2].Value = vEmpID;

                dbConnect = objSql.OpenDatabaseConnection();
                SqlDataReader dr = objSql.ExecuteReader(dbConnect, CommandType.StoredProcedure, spName, parameters);

                while (dr.Read())
                {
                    string vBranchId = string.Empty;

                    // A null branch becomes an empty string rather than DBNull.
                    if (dr["Branch_Id"] is DBNull)
                    {
                        vBranchId = "";
                    }
                    else
                    {
                        vBranchId = dr["Branch_Id"].ToString();
                    }

                    // Missing rounded times become 1900-01-01 midnight, the value the caller
                    // checks for before it computes worked minutes.
                    DateTime vRInTime = new DateTime(1900, 01, 01);
                    if (dr["RInTime"] != DBNull.Value)
                    {
                        vRInTime = Convert.ToDateTime(dr["RInTime"]);
                    }

                    DateTime vROutTime = new DateTime(1900, 01, 01);
                    if (dr["ROutTime"] != DBNull.Value)
                    {
                        vROutTime = Convert.ToDateTime(dr["ROutTime"]);
                    }

                    
                    // InTime and OutTime pass through minute-precision strings into their typed
                    // columns, so seconds are dropped; the column order here must match the
                    // Columns.Add order above.
                    dt.Rows.Add(new object[] {dr["id"],
                        dr["EmployeeId"],
                        dr["AttRegId"],
                        Convert.ToDateTime(dr["date"]),
                        Convert.ToDateTime(dr["InTime"]).ToString("yyyy/MM/dd HH:mm"),
                        Convert.ToDateTime(dr["OutTime"]).ToString("yyyy/MM/dd HH:mm"),
                        dr["Defaulter"], 
                        dr["Approved"], 
                        dr["Valid_Entry"],
                        dr["ChangeStatus_Id"], 
                        dr["ShiftId"],
                        dr["sInTime"],
                        dr["sOutTime"],
                        dr["PlusDay"], 
                        vBranchId,
                        dr["Remark"],
                        vRInTime,
                        vROutTime,
                        dr["ShiftName"]});
                }
                dr.Close();

                return dt;
            }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_GetShiftTimeRecordData:- " + e.Message;

                objSql.CloseDatabaseConncetion(dbConnect);
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(dbConnect);
            }
        }

        /// <summary>
        /// Loads attendance register rows between two dates for the employees in the XML string
        /// vEmpXML. Each row's numeric status is replaced with its letter code, so callers compare
        /// AttStatus against strings such as "POH".
        /// </summary>
        public DataTable AttendanceRegisterDataEmpXML(
        DateTime pFromDate, DateTime pToDate, string vEmpXML)
        {
            DataTable dt = new DataTable();
            SqlConnection dbConnect = new SqlConnection();
            try
            {
                this.ClearErrors();

                dt.Columns.Add("EmpId").DataType = System.Type.GetType("System.Int32");
                dt.Columns.Add("AttRegId");
                // Typed as DateTime so a Select filter on a yyyy-MM-dd string can match the
                // date-only values stored below.
                dt.Columns.Add("Attendance_Date").DataType = System.Type.GetType("System.DateTime");
                dt.Columns.Add("AttStatus");
                dt.Columns.Add("Branch_Id");
                dt.Columns.Add("Late_Early_Status");

            
                    string spName = "spRptAttendanceRegDataEmpXML";

                    SqlParameter[] parameters = new SqlParameter[3];
                    parameters[0] = new SqlParameter("@FromDate",
                            SqlDbType.DateTime);
                    parameters[0].Value = pFromDate.ToString("yyyy-MM-dd HH:mm:ss"); // 2009-06-09 00:00:00.000

                    parameters[1] = new SqlParameter("@ToDate",
                            SqlDbType.DateTime);
                    parameters[1].Value = pToDate.ToString("yyyy-MM-dd HH:mm:ss");

                    // Sent as an Xml parameter, so the string must be well-formed XML or the call
                    // fails and the method returns null.
                    parameters[2] = new SqlParameter("@EmpIDs",
                            SqlDbType.Xml);
                    parameters[2].Value = vEmpXML;

                    dbConnect = objSql.OpenDatabaseConnection();
                    SqlDataReader dr = objSql.ExecuteReader(dbConnect, CommandType.StoredProcedure, spName, parameters);

                    while (dr.Read())
                    {
                        string vLate_Early_Status = string.Empty;
                        if (dr["Late_Early_Status"] is DBNull)
                        {
                            vLate_Early_Status = "";
                        }
                        else
                        {
                            vLate_Early_Status = dr["Late_Early_Status"].ToString();
                        }

                        // The attendance date is formatted without a time, so the DateTime column
                        // holds midnight of that day. A null Late_Early_Status is stored as an
                        // empty string.
                        dt.Rows.Add(new object[] { Convert.ToInt32(dr["Employee_ID"]),dr["id"],
                                                    Convert.ToDateTime(dr["Attendance_Date"]).ToString("yyyy/MM/dd"),
                                                    GetAttendaceStatusID(Convert.ToInt32(dr["AttStatus"])),
                                                    dr["Branch_Id"],                                                    
                                                    vLate_Early_Status });
                    }
                    dr.Close();

                    return dt;
                }
            catch (Exception e)
            {
                this.vErrorFlag = true;
                this.vErrorLog = "db_AttendanceRegisterDataEmpXML :- " + e.Message;
                return null;
            }
            finally
            {
                objSql.CloseDatabaseConncetion(dbConnect);
            }
        }

        /// <summary>
        /// Maps a numeric attendance status to its letter code: 1 gives "P", 2 "A", 3 "WO", 4 "H",
        /// 5 "L" and 6 "POH". Any other value, including 0, falls to the default and also gives
        /// "A"; for example, 7 returns "A".
        /// </summary>
        public string GetAttendaceStatusID(int vStatusId)
        {
            string StatusCode = null;

            switch (vStatusId)
            {
                case 1:
                    StatusCode = "P";
                    break;
                case 2:
                    StatusCode = "A";
                    break;
                case 5:
                    StatusCode = "L";
                    break;
                case 3:
                    StatusCode = "WO";
                    break;
                case 4:
                    StatusCode = "H";
                    break;
                case 6:
                    StatusCode = "POH";
                    break;
                default:
                    StatusCode = "A";
                    break;
            }
            return StatusCode;
        }
        #endregion
    }
}
