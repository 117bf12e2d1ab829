/*
 * Reads employee, expense and fuel request data from stored procedures into DataTables with fixed
 * column layouts, and writes request status changes, correction notes and action logs back through
 * other procedures. Each read method calls ClearErrors, builds its parameter array, opens a
 * connection through ocSql, copies each reader row into the table by position, and closes the
 * connection in a finally block. The write methods pass ocSql.connString() to ocSql instead of an
 * opened connection, and report the outcome as true or as the procedure's scalar result. When an
 * exception is caught, each method sets cErrorFlag and cErrorLog and returns null, false or 0.
 * Callers therefore check the returned value or the flag rather than catching exceptions, and an
 * empty table means the call worked but matched nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        /// <summary>
        /// Returns one page of employees filtered by branch and job role XML lists. vMode picks
        /// plain listing ("First") or a search that also sends vSearchString ("SFirst"). All eight
        /// columns are untyped, so ids and codes arrive in the table as strings. An empty table
        /// means no match; null means the call failed and cErrorLog holds the reason.
        /// </summary>
        public DataTable GetEmployeeListExp(string vBranchXML, string vJobRoleXML, int pEmpId, int pLimit, int pPageNo, string vMode, string vSearchString)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();

                // Rows.Add below places values by position, not by name, so this column order and
                // the value order in that call must stay in step.
                DataTable oDt = new DataTable();
                oDt.Columns.Add("EmpId");
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("EmpName");
                oDt.Columns.Add("BranchId");
                oDt.Columns.Add("BranchCode");
                oDt.Columns.Add("BranchName");
                oDt.Columns.Add("JobRoleId");
                oDt.Columns.Add("JobRoleName");

                string vSpName = string.Empty;
                SqlParameter[] cmdParms = null;

                // Any vMode other than the two cases leaves vSpName empty and cmdParms null, and
                // both go on to ExecuteReader as they are.
                switch (vMode)
                {
                    case "First":
                        vSpName = "spGetEmployeesForExp";
                        cmdParms = new SqlParameter[5];
                        // The branch and job role filters are typed as Xml, so the server parses
                        // these strings as XML when the command runs.
                        cmdParms[0] = new SqlParameter("@BranchXML", SqlDbType.Xml);
                        cmdParms[0].Value = vBranchXML;
                        cmdParms[1] = new SqlParameter("@JobRoleXML", SqlDbType.Xml);
                        cmdParms[1].Value = vJobRoleXML;
                        // Page size and page number are ints here but are sent as BigInt; how a
                        // page is cut from the result is decided inside the procedure.
                        cmdParms[2] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        cmdParms[2].Value = pLimit;
                        cmdParms[3] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        cmdParms[3].Value = pPageNo;
                        cmdParms[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                        cmdParms[4].Value = pEmpId;
                        break;
                    case "SFirst":
                        vSpName = "spGetSWearchEmployeesForExp";
                        cmdParms = new SqlParameter[6];
                        cmdParms[0] = new SqlParameter("@BranchXML", SqlDbType.Xml);
                        cmdParms[0].Value = vBranchXML;
                        cmdParms[1] = new SqlParameter("@JobRoleXML", SqlDbType.Xml);
                        cmdParms[1].Value = vJobRoleXML;
                        cmdParms[2] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        cmdParms[2].Value = pLimit;
                        cmdParms[3] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        cmdParms[3].Value = pPageNo;
                        cmdParms[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                        cmdParms[4].Value = pEmpId;
                        // The search text has a parameter size of 50, so a longer string is cut to
                        // its first 50 characters before it reaches the procedure.
                        cmdParms[5] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50);
                        cmdParms[5].Value = vSearchString;
                        break;            
                }

                // The connection is opened only after the parameters are built; the finally block
                // closes it whether reading succeeds or throws.
                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // The name is first name, one space, last name; a DBNull part turns into an
                    // empty string, so a missing first name with last name "B" gives " B".
                    oDt.Rows.Add(dr["Id"], dr["Emp_Code"], (dr["FirstName"].ToString() + ' ' + dr["LastName"].ToString()), dr["Branch_Id"],
                        dr["Branch_Code"], dr["Branch_Name"], dr["Designation_Id"], dr["RoleName"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                // Failure is reported through shared state: the flag is set, the log gets the
                // method tag plus the exception text, and null tells the caller that no table
                // exists.
                cErrorFlag = true;
                cErrorLog = "DB_GetEmployeeListExp :" + ex.Message;
                return null;
            }
            finally
            {
                // This runs on both paths, and oConn is still null here if the failure happened
                // before the connection was opened, for example while the parameters were being
                // built.
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

        /// <summary>
        /// Returns expense rows between two dates, with no employee filter sent from this side.
        /// Ids, date and amount go into typed columns, and the amount is read from Item_Amt into a
        /// double column.
        /// </summary>
        public DataTable GetEmployeeExpen(DateTime vFromDate, DateTime vToDate)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();
                DataTable oDt = new DataTable();
                // Because these columns are typed, Rows.Add converts each value; a value that
                // cannot convert, such as non-numeric text for an id, throws, and the method then
                // returns null.
                oDt.Columns.Add("ExpReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("ExPId", typeof(int));
                oDt.Columns.Add("ExpDate", typeof(DateTime));
                oDt.Columns.Add("ExpAmt", typeof(double));
                

                string vSpName;
                SqlParameter[] cmdParms = new SqlParameter[2];

                cmdParms[0] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Each bound is sent as text holding only year, month and day, so the time of day
                // is dropped: 17:45 on the end day goes out as midnight of that day.
                cmdParms[0].Value = vFromDate.ToString("yyyy-MM-dd");
                cmdParms[1] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                cmdParms[1].Value = vToDate.ToString("yyyy-MM-dd");


                vSpName = "spGetEmployeeExpen";
                

                oConn= ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // Exp_Date is formatted to date-only text and the DateTime column parses it
                    // back, so any time part stored in the database is lost in the table.
                    oDt.Rows.Add(dr["Id"], dr["EmpId"], dr["Emp_Code"], dr["FirstName"],dr["LastName"],dr["Exp_Id"], Convert.ToDateTime(dr["Exp_Date"]).ToString("yyyy-MM-dd"),
                        dr["Item_Amt"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmployeeExpen :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

        /// <summary>
        /// Does the same as GetEmployeeExpen but for fuel rows from spGetEmployeeFuel: the fuel id
        /// comes from Fuel_Id, the date from Fuel_Date and the amount from Amt.
        /// </summary>
        public DataTable GetEmployeeFuel(DateTime vFromDate, DateTime vToDate)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();

                ClearErrors();
                DataTable oDt = new DataTable();
                oDt.Columns.Add("FuelReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("FuelId", typeof(int));
                oDt.Columns.Add("FuelDate", typeof(DateTime));
                oDt.Columns.Add("FuelAmt", typeof(double));


                string vSpName;
                SqlParameter[] cmdParms = new SqlParameter[2];

                cmdParms[0] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // As in GetEmployeeExpen, only the date part of each bound is sent.
                cmdParms[0].Value = vFromDate.ToString("yyyy-MM-dd");
                cmdParms[1] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                cmdParms[1].Value = vToDate.ToString("yyyy-MM-dd");


                vSpName = "spGetEmployeeFuel";
               

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // Fuel_Date is reduced to its date part before the DateTime column stores it,
                    // so the table keeps no time of day.
                    oDt.Rows.Add(dr["Id"], dr["EmpId"], dr["Emp_Code"], dr["FirstName"], dr["LastName"], dr["Fuel_Id"], Convert.ToDateTime(dr["Fuel_Date"]).ToString("yyyy-MM-dd"),
                        dr["Amt"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // Here the log holds the bare exception message, without the method tag that the
                // other methods put in front.
                cErrorLog = ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

        /// <summary>
        /// Fetches the branch and job role row for one employee id, using the same eight-column
        /// layout as GetEmployeeListExp. If no row matches, the table is empty; if the procedure
        /// returns several rows, the loop keeps them all.
        /// </summary>
        public DataTable GetEmployeeDetails(int vEmpId)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();

                DataTable oDt = new DataTable();
                oDt.Columns.Add("EmpId");
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("EmpName");
                oDt.Columns.Add("BranchId");
                oDt.Columns.Add("BranchCode");
                oDt.Columns.Add("BranchName");
                oDt.Columns.Add("JobRoleId");
                oDt.Columns.Add("JobRoleName");

                string vSpName = "spGetEmpDetails";
                SqlParameter[] cmdParms = new SqlParameter[1];

                cmdParms[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                cmdParms[0].Value = vEmpId;

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // The name is built as in GetEmployeeListExp, so a DBNull first name again
                    // leaves a leading space.
                    oDt.Rows.Add(dr["Id"], dr["Emp_Code"], (dr["FirstName"].ToString() + ' ' + dr["LastName"].ToString()), dr["Branch_Id"],
                        dr["Branch_Code"], dr["Branch_Name"], dr["Designation_Id"], dr["RoleName"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmployeeDetails :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

        /// <summary>
        /// Lists the expense lines of one employee between two dates, with note, amount and request
        /// type. Notes, ItemAmt and ReqType are untyped, so the amount arrives here as text, unlike
        /// the double amount in GetEmployeeExpen.
        /// </summary>
        public DataTable GetEmployeeExpDetails(int vEmpId, DateTime vFromDate, DateTime vToDate)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();

                DataTable oDt = new DataTable();
                oDt.Columns.Add("ExpReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("ExPId", typeof(int));
                oDt.Columns.Add("ExpDate", typeof(DateTime)); 
                oDt.Columns.Add("Notes");              
                // The ItemAmt column has no type, so it holds the amount as text, not as a number.
                oDt.Columns.Add("ItemAmt"); 
                oDt.Columns.Add("ReqType");
              
                string vSpName = "spGetEmployeeExpDetails";
                SqlParameter[] cmdParms = new SqlParameter[3];
                
                cmdParms[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                cmdParms[0].Value = vEmpId;
                // The employee id goes as BigInt and both dates go as date-only text, so their
                // times of day are dropped.
                cmdParms[1] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                cmdParms[1].Value =vFromDate.ToString("yyyy-MM-dd");
                cmdParms[2] = new SqlParameter("@ToDate", SqlDbType.DateTime );
                cmdParms[2].Value =vToDate.ToString("yyyy-MM-dd");
                
                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // Ten values fill ten columns by position; the date comes from the Date field
                    // and is cut to its date part before the DateTime column parses it.
                    oDt.Rows.Add(dr["Id"], dr["EmpId"], dr["Emp_Code"], dr["FirstName"], dr["LastName"], dr["Id"], Convert.ToDateTime(dr["Date"]).ToString("yyyy-MM-dd"), dr["Note"], dr["ItemAmt"], dr["Req_Type"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpExpDetails :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }


        /// <summary>
        /// Fuel version of GetEmployeeExpDetails: one employee and a date range give nine columns,
        /// with the amount read from TotalAmount into a double column.
        /// </summary>
        public DataTable GetEmployeeFuelDetails(int vEmpId, DateTime vFromDate, DateTime vToDate)
        {
            SqlConnection oConn = null;
            try
            {
                ClearErrors();

                DataTable oDt = new DataTable();
                oDt.Columns.Add("FuelReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("FuelId", typeof(int));
                oDt.Columns.Add("FuelDate", typeof(DateTime));
                oDt.Columns.Add("Notes");              
                // Unlike ItemAmt in GetEmployeeExpDetails, this amount column is typed double, so
                // a non-numeric value fails the whole read.
                oDt.Columns.Add("FuelAmt", typeof(double));

                string vSpName = "spGetEmployeeFuelDetails";
                SqlParameter[] cmdParms = new SqlParameter[3];

                cmdParms[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                cmdParms[0].Value = vEmpId;
                cmdParms[1] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                cmdParms[1].Value = vFromDate.ToString("yyyy-MM-dd");
                cmdParms[2] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                cmdParms[2].Value = vToDate.ToString("yyyy-MM-dd");

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                    // Nine values map by position: Fuel_Id feeds FuelId, Note feeds Notes and
                    // TotalAmount feeds FuelAmt.
                    oDt.Rows.Add(dr["Id"], dr["EmpId"], dr["Emp_Code"], dr["FirstName"], dr["LastName"], dr["Fuel_Id"], Convert.ToDateTime(dr["Fuel_Date"]).ToString("yyyy-MM-dd"), dr["Note"], dr["TotalAmount"]);
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmployeeFuelDetails :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

        /// <summary>
        /// Returns the rows of sp_GetBPNoReq for one user id, in the twelve-column request layout
        /// shared with GetExpenseFuelRequests and GetEmpExpenseFuelRequests. STATUS is typed int,
        /// while ReqType, JobRoleId and JobRoleName stay text.
        /// </summary>
        public DataTable GetBPNoReq(int vUserId)
        {
            SqlConnection oConn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable oDt = new DataTable();

                oDt.Columns.Add("ExpFuelReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("ExpFuelId", typeof(int));
                oDt.Columns.Add("ExpFuelDate", typeof(DateTime));

                oDt.Columns.Add("STATUS", typeof(int));       
                oDt.Columns.Add("ReqType");       
                oDt.Columns.Add("ExpFuelAmt", typeof(double));
                oDt.Columns.Add("JobRoleId");
                oDt.Columns.Add("JobRoleName");

                string vSpName = string.Empty;
                SqlParameter[] cmdParms = null;
                // Only the user id is sent, with no paging or status filter, so the table holds
                // every row the procedure returns.
                vSpName = "sp_GetBPNoReq";

                cmdParms = new SqlParameter[1];
                cmdParms[0] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                cmdParms[0].Value = vUserId;

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                   
                    // The reader's ExpReqId feeds ExpFuelReqId and Amt feeds ExpFuelAmt; if a
                    // field or a column is renamed, this call and the column list must change
                    // together.
                    oDt.Rows.Add(dr["ExpReqId"], dr["EmpId"],  dr["EmpCode"], dr["FirstName"], dr["LastName"], 
                        dr["ExpFuelId"], Convert.ToDateTime(dr["ExpDate"]).ToString("yyyy-MM-dd"),
                        dr["STATUS"],
                        dr["ReqType"], dr["Amt"],dr["JobRoleId"],dr["JobRoleName"]);

                      
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetBPNoReq :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }


        /// <summary>
        /// Returns one page of expense and fuel requests filtered by status for one user. vMode
        /// switches between the plain procedure ("First") and the search procedure ("SFirst"), as
        /// in GetEmployeeListExp, and the result has the same twelve columns as GetBPNoReq.
        /// </summary>
        public DataTable GetExpenseFuelRequests(int pStatus, int plimit, int pPageNo, int vUserId, string vMode, string vSearchString)
        {
            SqlConnection oConn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable oDt = new DataTable();
                oDt.Columns.Add("ExpFuelReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("ExpFuelId", typeof(int));
                oDt.Columns.Add("ExpFuelDate", typeof(DateTime));
                oDt.Columns.Add("STATUS", typeof(int));       
                oDt.Columns.Add("ReqType");       
                oDt.Columns.Add("ExpFuelAmt", typeof(double));
                oDt.Columns.Add("JobRoleId");
                oDt.Columns.Add("JobRoleName");

                string vSpName = string.Empty;
                SqlParameter[] cmdParms = null;

                // A vMode outside the two cases leaves no procedure name and no parameters, and
                // they are passed on as they are.
                switch (vMode)
                {

                    case "First":
                        vSpName = "spGetExpenseFuelRequests";
                        cmdParms = new SqlParameter[4];
                        cmdParms[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        cmdParms[0].Value = plimit;
                        cmdParms[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        cmdParms[1].Value = pPageNo;
                        cmdParms[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        cmdParms[2].Value = pStatus;
                        cmdParms[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        cmdParms[3].Value = vUserId;
                        
                        break;
                    case "SFirst":
                        vSpName = "spGetSearchExpenseFuelRequests";
                        cmdParms = new SqlParameter[5];
                        cmdParms[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        cmdParms[0].Value = plimit;
                        cmdParms[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        cmdParms[1].Value = pPageNo;
                        cmdParms[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        cmdParms[2].Value = pStatus;
                        cmdParms[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        cmdParms[3].Value = vUserId;
                        // The search text is capped at 50 characters by the parameter size, as in
                        // GetEmployeeListExp.
                        cmdParms[4] = new SqlParameter("@SearchString", SqlDbType.NVarChar,50);
                        cmdParms[4].Value = vSearchString;
                        break;
                }

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                   
                    // The mapping matches GetBPNoReq field for field, so both methods give tables
                    // that can be read by the same column names.
                    oDt.Rows.Add(dr["ExpReqId"], dr["EmpId"],  dr["EmpCode"], dr["FirstName"], dr["LastName"], 
                        dr["ExpFuelId"], Convert.ToDateTime(dr["ExpDate"]).ToString("yyyy-MM-dd"),
                        dr["STATUS"],
                        dr["ReqType"], dr["Amt"],dr["JobRoleId"],dr["JobRoleName"]);

                      
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpenseFuelRequests :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }

       
        /// <summary>
        /// Saves a correction note against one request through spStoreExpFuelCorrection. It returns
        /// true once the call completes without an exception; false means cErrorLog holds the
        /// reason. Nothing from the procedure is read back.
        /// </summary>
        public bool StoreExpFuelCorrection(int vExpFuelReqId, string vCorrectionNote, int vCreatedBy, DateTime vCreatedOn)
        {
            try
            {
                ClearErrors();
                string vSpName = "spStoreExpFuelCorrection";

                SqlParameter[] cmdParms = new SqlParameter[4];
                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelReqId;
                // No size is set here, so the parameter size follows the length of the note value.
                cmdParms[1] = new SqlParameter("@CorrectionNote", SqlDbType.NVarChar);
                cmdParms[1].Value = vCorrectionNote;
                cmdParms[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                cmdParms[2].Value = vCreatedBy;
                cmdParms[3] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // The creation time goes as text to the second, the same format as the other write
                // methods here.
                cmdParms[3].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");

                
                // This passes ocSql.connString() rather than an opened oConn, so the method holds
                // no connection of its own and has no finally block.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, vSpName, cmdParms);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreExpFuelCorrection :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Sets the status code of one request through spUpdateExpFuelReqStatus. True only means
        /// that no exception reached this method; the row count is not checked.
        /// </summary>
        public bool UpdateExpFuelReqStatus(int vExpFuelReqId, int vReqStatus)
        {
            try
            {
                ClearErrors();
                string vSpName = "spUpdateExpFuelReqStatus";

                SqlParameter[] cmdParms = new SqlParameter[2];
                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelReqId;
                // TinyInt holds 0 to 255, so an int status outside that range fails when the
                // command runs, and the method returns false.
                cmdParms[1] = new SqlParameter("@ReqStatus", SqlDbType.TinyInt);
                cmdParms[1].Value = vReqStatus;                

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, vSpName, cmdParms);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpFuelReqStatus :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Updates a request's status and type together with date, user, employee, note and amount
        /// in one procedure call, and returns the procedure's scalar result as an int. A result of
        /// 0 comes from a caught exception, and also from a null scalar, since
        /// Convert.ToInt32(null) is 0. Check cErrorFlag to tell these apart. A DBNull scalar throws
        /// inside the try and ends as 0 with the flag set.
        /// </summary>
        public int UpdateExpFuelReqStatusType(int vExpFuelId, int vReqStatus, int vReqType, DateTime vDate, int vUserId, int vEmpId,
            string vNote, decimal vAmount)
        {
            try
            {
                ClearErrors();
                string vSpName = "spUpdateExpFuelReqStatusType";
                
                SqlParameter[] cmdParms = new SqlParameter[8];
                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelId;
                cmdParms[1] = new SqlParameter("@ReqStatus", SqlDbType.TinyInt);
                cmdParms[1].Value = vReqStatus;
                // Request type shares the 0 to 255 limit of the TinyInt status above it.
                cmdParms[2] = new SqlParameter("@ReqType", SqlDbType.TinyInt);
                cmdParms[2].Value = vReqType;
                cmdParms[3] = new SqlParameter("@Date", SqlDbType.DateTime);
                // The value is then sent as a string down to the second, so milliseconds are
                // dropped.
                cmdParms[3].Value = vDate.ToString("yyyy-MM-dd HH:mm:ss");
                cmdParms[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
                cmdParms[4].Value = vUserId;
                cmdParms[5] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                cmdParms[5].Value = vEmpId;
                cmdParms[6] = new SqlParameter("@Note", SqlDbType.NVarChar);
                cmdParms[6].Value = vNote;
                // Neither precision nor scale is set, so both are taken from the decimal value
                // that is passed.
                cmdParms[7] = new SqlParameter("@Amount", SqlDbType.Decimal);
                cmdParms[7].Value = vAmount;
                

                // Convert.ToInt32 throws on a result that cannot become an int; that exception is
                // caught below and turned into 0.
                return Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), 
                    CommandType.StoredProcedure, vSpName, cmdParms));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpFuelReqStatusType :" + ex.Message;
                return 0;
            }
        }


        /// <summary>
        /// Records a status action on an expense request, with who took it and when. It sends
        /// exactly the same four parameters as StoreFuelActionLog and differs only in the procedure
        /// it calls, so the caller chooses the one that matches the request type.
        /// </summary>
        public bool StoreExpActionLog(int vExpFuelReqId, int vReqStatus, int vCreatedBy, DateTime vCreatedOn)
        {
            try
            {
                ClearErrors();
                string vSpName = "spStoreExpActionLog";

                SqlParameter[] cmdParms = new SqlParameter[4];
                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelReqId;
                cmdParms[1] = new SqlParameter("@ReqStatus", SqlDbType.TinyInt);
                cmdParms[1].Value = vReqStatus;
                cmdParms[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                cmdParms[2].Value = vCreatedBy;
                cmdParms[3] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // The creation time is sent as text to the second, so milliseconds do not reach
                // the log.
                cmdParms[3].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");


                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, vSpName, cmdParms);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreExpActionLog :" + ex.Message;
                return false;
            }
        }



        /// <summary>
        /// Fuel version of StoreExpActionLog: the same four parameters go to spStoreFuelActionLog,
        /// and success or failure is reported the same way.
        /// </summary>
        public bool StoreFuelActionLog(int vExpFuelReqId, int vReqStatus, int vCreatedBy, DateTime vCreatedOn)
        {
            try
            {
                ClearErrors();
                string vSpName = "spStoreFuelActionLog";

                SqlParameter[] cmdParms = new SqlParameter[4];
                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelReqId;
                cmdParms[1] = new SqlParameter("@ReqStatus", SqlDbType.TinyInt);
                cmdParms[1].Value = vReqStatus;
                cmdParms[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                cmdParms[2].Value = vCreatedBy;
                cmdParms[3] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // Only the seconds part of the time is kept, as in StoreExpActionLog.
                cmdParms[3].Value = vCreatedOn.ToString("yyyy-MM-dd HH:mm:ss");


                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, vSpName, cmdParms);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreFuelActionLog :" + ex.Message;
                return false;
            }
        }



        /// <summary>
        /// Lists the correction notes stored for one request, with the author's code and full name.
        /// All seven columns are untyped, so CreatedOn is kept as formatted text rather than as a
        /// DateTime, and EmpId is filled from the CreatedBy field.
        /// </summary>
        public DataTable GetExpFuelCorrection(int vExpFuelReqId)
        {
            SqlConnection oConn = new  SqlConnection ();
            try
            {
                ClearErrors();
                DataTable oDt = new DataTable();
                oDt.Columns.Add("CorrId");
                oDt.Columns.Add("EFReqId");
                oDt.Columns.Add("CorrectionNote");
                oDt.Columns.Add("EmpId");
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("EmpName");
                // The CreatedOn column has no type, so it keeps the seconds-precision text built
                // below and does not parse it back into a date.
                oDt.Columns.Add("CreatedOn");
                
                
                string vSpName = "spGetExpFuelCorrection";
                SqlParameter[] cmdParms = new SqlParameter[1];

                cmdParms[0] = new SqlParameter("@ExpFuelReqId", SqlDbType.BigInt);
                cmdParms[0].Value = vExpFuelReqId;
                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {

                    // CreatedOn becomes text like the date followed by 14:35:27; because the
                    // format runs from year down to second with fixed widths, sorting the text
                    // gives the same order as sorting the times.
                    oDt.Rows.Add(dr["Id"], dr["EFReq_Id"], dr["Correction_Note"], dr["CreatedBy"], dr ["Emp_Code"], 
                        (dr["FirstName"].ToString() + ' ' + dr["LastName"].ToString()), 
                        Convert.ToDateTime(dr["CreatedOn"]).ToString("yyyy-MM-dd HH:mm:ss"));

                    
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpFuelCorrection :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }




        /// <summary>
        /// Returns one page of requests for a single employee, filtered by status, in the same
        /// twelve-column layout as GetExpenseFuelRequests. It has one procedure and no search mode,
        /// so there is no vMode switch and no empty-name case.
        /// </summary>
        public DataTable GetEmpExpenseFuelRequests(int pStatus, int vEmpId, int plimit, int ppageno)
        {
            SqlConnection oConn = new SqlConnection();
            try
            {
                ClearErrors();

                DataTable oDt = new DataTable();
                oDt.Columns.Add("ExpFuelReqId", typeof(int));
                oDt.Columns.Add("EmpId", typeof(int));
                oDt.Columns.Add("EmpCode");
                oDt.Columns.Add("FirstName");
                oDt.Columns.Add("LastName");
                oDt.Columns.Add("ExpFuelId", typeof(int));
                oDt.Columns.Add("ExpFuelDate", typeof(DateTime));
                oDt.Columns.Add("STATUS", typeof(int));       
                oDt.Columns.Add("ReqType");       
                oDt.Columns.Add("ExpFuelAmt", typeof(double));
                oDt.Columns.Add("JobRoleId");
                oDt.Columns.Add("JobRoleName");
  
                string vSpName = "spGetEmpExpenseFuelRequests";
                SqlParameter[] cmdParms = new SqlParameter[4];
                cmdParms[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                cmdParms[0].Value = plimit;
                cmdParms[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                cmdParms[1].Value = ppageno;
                cmdParms[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                cmdParms[2].Value = pStatus;
                // The filter here is the employee id sent as @pEmpId, whereas
                // GetExpenseFuelRequests filters by the user id sent as @vUserId.
                cmdParms[3] = new SqlParameter("@pEmpId", SqlDbType.BigInt);
                cmdParms[3].Value = vEmpId;

                oConn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(oConn, CommandType.StoredProcedure, vSpName, cmdParms);
                while (dr.Read())
                {
                   
                    // Values map by position as in GetExpenseFuelRequests; ExpDate is cut to its
                    // date part before the typed ExpFuelDate column stores it.
                    oDt.Rows.Add(dr["ExpReqId"], dr["EmpId"],  dr["EmpCode"], dr["FirstName"], dr["LastName"], 
                        dr["ExpFuelId"], Convert.ToDateTime(dr["ExpDate"]).ToString("yyyy-MM-dd"),
                        dr["STATUS"],dr["ReqType"], dr["Amt"],dr["JobRoleId"],dr["JobRoleName"]);                   
                }
                dr.Close();
                return oDt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // Null with the flag set marks a failure, while a page with no requests comes back
                // as an empty table.
                cErrorLog = "DB_GetEmpExpenseFuelRequests :" + ex.Message;
                return null;
            }
            finally
            {
                // The connection is closed here on every path, including after a failed read.
                ocSql.CloseDatabaseConncetion(oConn);
            }
        }
    }
}
