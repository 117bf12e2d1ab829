/*
 * Wraps the stored procedures for fuel claims, expense claims, their documents, payment methods
 * and expense categories. Each method starts with ClearErrors, builds a SqlParameter array and
 * runs one named procedure through ocSql. Methods that return a DataTable open a connection, copy
 * each reader row into a table with fixed columns by position, and close the connection in
 * finally; the rest pass ocSql.connString() and return a bool or int. Every method catches all
 * exceptions, sets cErrorFlag and cErrorLog, and returns null, false or 0, so callers must check
 * those return values or the flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;
using System.Data.OleDb;

namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        /// <summary>
        /// Reads one fuel claim by id through spGetFuelDetails into a 21-column table. Every column
        /// is added without a type, so each cell holds a string, and dates are formatted before
        /// they go in. A missing claim gives an empty table; any exception gives null.
        /// </summary>
        public DataTable GetFuelDetails(int pFuelId)
        {
            // A blank connection is created up front so the finally block has a connection object
            // to pass to the close call even if opening fails.
            SqlConnection lcon = new SqlConnection();

            try
            {
                // Resets the shared error flag and log so that a failure from an earlier call on
                // this helper is not reported for this one.
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("FuelId");
                dt.Columns.Add("Date");
                dt.Columns.Add("Amount");
                dt.Columns.Add("Category_Id");
                dt.Columns.Add("Category");
                dt.Columns.Add("DistFlag");
                dt.Columns.Add("DistFrom");
                dt.Columns.Add("DistTo");
                dt.Columns.Add("TotalDist");
                dt.Columns.Add("Notes");
                dt.Columns.Add("EmpId");
                dt.Columns.Add("EmpName");
                dt.Columns.Add("DocName");
                dt.Columns.Add("CreatedBy");
                dt.Columns.Add("CreatedByEmpCode");
                dt.Columns.Add("CreatedByEmpName");
                dt.Columns.Add("CreatedOn");
                dt.Columns.Add("TravelType");
                dt.Columns.Add("CarId");
                dt.Columns.Add("GLId");
                dt.Columns.Add("GLCode");
                string sp = "spGetFuel_Details";
                SqlParameter[] sparam = new SqlParameter[1];
                lcon = ocSql.OpenDatabaseConnection();
                sparam[0] = new SqlParameter("@FuelId", SqlDbType.BigInt);
                sparam[0].Value = pFuelId;

                using (SqlDataReader dr = ocSql.ExecuteReader(
                    lcon, CommandType.StoredProcedure, sp, sparam))
                {
                    while (dr.Read())
                    {                                          
                        // Cells are filled by position, so these arguments must stay in the
                        // Columns.Add order above; the reader's names differ, as with id, GLID and
                        // GL_code. Both name columns join first and last name with a space, so Ann
                        // and Lee give "Ann Lee", and a DBNull part joins as an empty string.
                        // Convert.ToDateTime throws on DBNull, which lands in the catch and makes
                        // the call return null. In "dd/MM/yyyy" the slash is the culture's date
                        // separator, while CreatedOn uses literal dashes and a 24-hour time.
                        dt.Rows.Add(dr["id"], Convert.ToDateTime(dr["Date"]).ToString("dd/MM/yyyy")
                            , dr["Amount"], dr["CategoryId"], dr["Category"]
                            , dr["DistFlag"], dr["DistFrom"], dr["DistTo"]
                            , dr["TotalDist"], dr["Notes"], dr["EmpId"]
                            , dr["AFirstName"] + " " + dr["ALastName"], dr["DocName"]
                            , dr["CreatedBy"], dr["Emp_Code"], dr["FirstName"] + " " + dr["LastName"]
                            , Convert.ToDateTime(dr["CreatedOn"]).ToString("dd-MM-yyyy HH:mm:ss")
                            , dr["Travel_Type"], dr["CarId"], dr["GLID"], dr["GL_code"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The log is overwritten, not appended to, so only the most recent failure's
                // message is kept.
                cErrorLog = "GetFuelDetails DB# " + ex.Message;
                return null;
            }
            finally
            {
                // Runs on success and failure alike, after the using block has already disposed
                // the reader.
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Lists the documents attached to one fuel claim through spGetFuelDocument. The id columns
        /// here are typed Int32 and DocDate is DateTime, so reader values are converted on insert.
        /// A value that cannot convert throws, and the method returns null with the error logged.
        /// </summary>
        public DataTable GetFuelDocument(int pFuelId)
        {
            // Starts as null rather than a new connection, so the close call in finally receives
            // null if OpenDatabaseConnection throws.
            SqlConnection lcon = null;

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("FuelDocId", typeof(System.Int32));
                dt.Columns.Add("EmpId", typeof(System.Int32));
                dt.Columns.Add("FuelId", typeof(System.Int32));
                dt.Columns.Add("DocDate", typeof(System.DateTime));
                dt.Columns.Add("FileType");
                dt.Columns.Add("FileName");
                dt.Columns.Add("UploadFlag");
                string sp = "spGetFuelDocument";

                SqlParameter[] param = new SqlParameter[1];

                param[0] = new SqlParameter("@FuelId", SqlDbType.BigInt);
                param[0].Value = pFuelId;
                lcon = ocSql.OpenDatabaseConnection();

                using (SqlDataReader dr = ocSql.ExecuteReader(lcon, CommandType.StoredProcedure, sp, param))
                {
                    while (dr.Read())
                    {
                        // Positional mapping from the reader's Emp_Id, Exp_Fuel_Id, Doc_Date and
                        // File_Type into the table's own column names.
                        dt.Rows.Add(dr["Id"],dr["Emp_Id"],dr["Exp_Fuel_Id"],dr["Doc_Date"],dr["File_Type"]
                            ,dr["FileName"],dr["UploadFlag"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelDocument# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Calls spAddExpenseDetails and returns the Id and Access pairs it reads back, one table
        /// row per result row. Optional inputs are marked by leaving a parameter without a value
        /// rather than sending a sentinel. That happens for the default date, for null notes or
        /// file name, and for a zero flag, employee id or type. Returns null on failure with the
        /// error recorded.
        /// </summary>
        public DataTable AddExpenseDetails(int vExpFuelMastId, DateTime ExpDate, string pnotes
            , string pFilename, int createdby, int vType, int flag, int EmpId)
        {
            SqlConnection lcon = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id", typeof(int));
                dt.Columns.Add("Access", typeof(int));                
                // This equals default(DateTime), the value an unset DateTime carries. Only the
                // date part is compared, so any time on that day also counts as no date.
                DateTime vNoDate = new DateTime(0001, 01, 01);
                string sp = "spAddExpenseDetails";
                SqlParameter[] param = new SqlParameter[8];
                lcon = ocSql.OpenDatabaseConnection();

                param[0] = new SqlParameter("@ExpFuelMastId", SqlDbType.BigInt);
                param[0].Value = vExpFuelMastId;

                param[1] = new SqlParameter("@Date", SqlDbType.DateTime);
                // A real date is sent as a string with whole seconds: a 14:30:05 time survives,
                // but milliseconds are dropped.
                if (ExpDate.Date != vNoDate.Date)
                    param[1].Value
                        = ExpDate.ToString("yyyy-MM-dd HH:mm:ss");

                param[2] = new SqlParameter("@Notes", SqlDbType.NVarChar);
                if (pnotes != null) param[2].Value = pnotes;

                param[3] = new SqlParameter("@FileName", SqlDbType.NVarChar);
                if (pFilename != null) param[3].Value = pFilename;

                param[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[4].Value = createdby;

                param[5] = new SqlParameter("@Flag", SqlDbType.TinyInt);
                // Zero stands for "not supplied" for Flag, EmpId and Type, so an actual zero can
                // never be sent through these three parameters.
                if (flag != 0) param[5].Value = flag;

                param[6] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                if (EmpId != 0) param[6].Value = EmpId;

                param[7] = new SqlParameter("@Type", SqlDbType.Int);
                if (vType != 0) param[7].Value = vType;

                // The connection opened above belongs to this method and is closed in finally; the
                // using block disposes the reader first.
                using (SqlDataReader dr = ocSql.ExecuteReader(
                    lcon, CommandType.StoredProcedure, sp, param))
                {
                    while (dr.Read())
                    {
                        dt.Rows.Add(dr["id"], dr["Access"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddExpenseDetails# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Writes one expense line item with spAddExpenseItemDetails and returns the integer the
        /// procedure hands back as its scalar. No connection is held here: the connection string
        /// goes straight to ExecuteScalar, so there is nothing to close in a finally. Returns 0 on
        /// any exception with cErrorFlag set.
        /// </summary>
        public int AddExpenseItemDetails(int pId, string descr, double amt, int flag, int pEmpId, double vatamt, double grossamt, string doc, int vatNil,int vCategoryId,int vPayMtd,int vRechargeTo,DateTime vExpDate,int vExpFuelReqMAstId, int vUploadDocFlag)
        {
            try
            {
                ClearErrors();
                string sp = "spAddExpenseItemDetails";
                SqlParameter[] param = new SqlParameter[15];

                param[0] = new SqlParameter("@Id", SqlDbType.BigInt);
                param[0].Value = pId;

                param[1] = new SqlParameter("@Desc", SqlDbType.NVarChar);
                param[1].Value = descr;

                // Amounts arrive as double and are declared decimal(18,2); the VAT and gross
                // amounts below use the same precision and scale.
                param[2] = new SqlParameter("@Amt", SqlDbType.Decimal);
                param[2].Precision = 18;
                param[2].Scale = 2;
                param[2].Value = amt;

                param[3] = new SqlParameter("@Flag", SqlDbType.TinyInt);
                param[3].Value = flag;

                param[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                param[4].Value = pEmpId;

                param[5] = new SqlParameter("@vat", SqlDbType.Decimal);
                param[5].Precision = 18;
                param[5].Scale = 2;
                param[5].Value = vatamt;

                param[6] = new SqlParameter("@GrossAmt", SqlDbType.Decimal);
                param[6].Precision = 18;
                param[6].Scale = 2;
                param[6].Value = grossamt;

                param[7] = new SqlParameter("@Doc", SqlDbType.NVarChar);
                param[7].Value = doc;

                // TinyInt holds 0 through 255, so vatNil and flag must stay in that range or the
                // call ends in the catch.
                param[8] = new SqlParameter("@vatNil", SqlDbType.TinyInt);
                param[8].Value = vatNil;

                param[9] = new SqlParameter("@CategoryId", SqlDbType.BigInt);
                param[9].Value = vCategoryId;

                param[10] = new SqlParameter("@PayMtd", SqlDbType.BigInt);
                param[10].Value = vPayMtd;

                param[11] = new SqlParameter("@ReChargeTo", SqlDbType.Int);
                param[11].Value = vRechargeTo; 

                param[12] = new SqlParameter("@Date", SqlDbType.DateTime);
                // The string format keeps the date and the time to the second.
                param[12].Value =vExpDate.ToString("yyyy-MM-dd HH:mm:ss");

                param[13] = new SqlParameter("@ExpFuelReqMAstId", SqlDbType.BigInt);
                param[13].Value = vExpFuelReqMAstId;

                param[14] = new SqlParameter("@UploadDocFlag", SqlDbType.Int);
                param[14].Value = vUploadDocFlag;
                
                // Convert.ToInt32 of a null result gives 0, the same as the failure value, so only
                // cErrorFlag tells the two apart. A DBNull result throws and is caught.
                int StatusFlag = Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(),
                    CommandType.StoredProcedure, sp, param));

                return StatusFlag;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddExpenseItemDetails# " + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Records one uploaded file against an expense through spStoreExpenseDoc. Returns true
        /// whenever the procedure call completes without an exception; the number of rows written
        /// is not inspected. On failure it returns false and logs with the "DB_AddExpenseDoc :"
        /// prefix.
        /// </summary>
        public bool AddExpenseDoc(int pExpId, int pEmpId, int vType,int vUploadBy, string vFileType, string vFileName, int UploadFlag)
        {
            try
            {
                ClearErrors();
                string sp = "spStoreExpenseDoc";
                SqlParameter[] param = new SqlParameter[8];

                param[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                param[0].Value = pEmpId;

                param[1] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                param[1].Value = pExpId;

                param[2] = new SqlParameter("@Type", SqlDbType.TinyInt);
                param[2].Value = vType;

                param[3] = new SqlParameter("@DocDate", SqlDbType.DateTime);
                // The document date comes from this machine's local clock at the time of the call,
                // to whole seconds, not from the caller.
                param[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                param[4] = new SqlParameter("@UploadedBy", SqlDbType.BigInt);
                param[4].Value = vUploadBy;

                // FileType and FileName are declared with fixed sizes of 50 and 100. The other
                // NVarChar parameters in this file give no size and leave it to SqlClient to infer
                // from the value.
                param[5] = new SqlParameter("@FileType", SqlDbType.NVarChar, 50);
                param[5].Value = vFileType;

                param[6] = new SqlParameter("@FileName", SqlDbType.NVarChar, 100);
                param[6].Value = vFileName;

                param[7] = new SqlParameter("@UploadFlag", SqlDbType.Int);
                param[7].Value = UploadFlag;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sp, param);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddExpenseDoc :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends a claim's total to sp_UpdateTotalAmtById. vUpdateFlag is passed through unchanged,
        /// so its meaning is decided by the procedure. A true result means only that no exception
        /// was thrown.
        /// </summary>
        public bool UpdateTotalAmtById(int vExpFueRMId, decimal vTotalAmt, int vUpdateFlag)
        {
            try
            {
                ClearErrors();
                string sp = "sp_UpdateTotalAmtById";
                SqlParameter[] param = new SqlParameter[3];

                param[0] = new SqlParameter("@ExpFueRMId", SqlDbType.BigInt);
                param[0].Value = vExpFueRMId;

                // No precision or scale is declared here, unlike the amounts in
                // AddExpenseItemDetails.
                param[1] = new SqlParameter("@TotalAmount", SqlDbType.Decimal);
                param[1].Value = vTotalAmt;

                param[2] = new SqlParameter("@UpdateFlag", SqlDbType.Int);
                param[2].Value = vUpdateFlag;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sp, param);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateTotalAmtById :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Creates a fuel entry through spAddFuelDetails and returns the Id and Access rows it
        /// reads back, as AddExpenseDetails does. Here only the date is optional. Notes, flag,
        /// employee id, request id and type are always assigned, zeros included.
        /// </summary>
        public DataTable AddFuelDetails(DateTime ExpDate, string pnotes
            ,  int createdby,int flag, int EmpId, int vExpFuelReqMastId,int vType)
        {
            SqlConnection lcon = null;
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id", typeof(int));
                dt.Columns.Add("Access", typeof(int));
                string sp = "spAddFuelDetails";          
                DateTime vNoDate = new DateTime(0001, 01, 01);
                SqlParameter[] param = new SqlParameter[7];
                param[0] = new SqlParameter("@Date", SqlDbType.DateTime);
                // Sent as date only, so any time is dropped: 14:30 on a given day reaches the
                // procedure as midnight of that day. AddExpenseDetails keeps the time.
                if (ExpDate.Date != vNoDate.Date)
                    param[0].Value
                        = ExpDate.ToString("yyyy-MM-dd");

                param[1] = new SqlParameter("@Notes", SqlDbType.NVarChar);
                param[1].Value = pnotes;

                param[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
                param[2].Value = createdby;

                param[3] = new SqlParameter("@Flag", SqlDbType.TinyInt);
                param[3].Value = flag;

                param[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                param[4].Value = EmpId;

                param[5] = new SqlParameter("@ExpFuelReqMastId", SqlDbType.BigInt);
                param[5].Value = vExpFuelReqMastId;

                param[6] = new SqlParameter("@Type", SqlDbType.Int);
                param[6].Value = vType;

                // The connection is opened only after every parameter is built, so a failure while
                // building them happens before any connection exists.
                lcon = ocSql.OpenDatabaseConnection();

                using (SqlDataReader dr = ocSql.ExecuteReader(
                    lcon, CommandType.StoredProcedure, sp, param))
                {
                    while (dr.Read())
                    {
                        dt.Rows.Add(dr["id"], dr["Access"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddFuelDetails# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Returns one page of fuel requests for a user and status. vMode chooses the procedure:
        /// "First" calls spGetFuelRequests with limit, page, status and user, and "SFirst" calls
        /// spGetSearchFuelRequests with those four plus the search text. Both feed the same
        /// 22-column table, so both procedures must return every column read below; a missing name
        /// throws into the catch.
        /// </summary>
        public DataTable GetFuelRequests(int pStatus, int plimit, int pPageNo,int vUserId,string vMode,string vSearchString)
        {
            SqlConnection lcon = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("FuelReqId", typeof(int));
                dt.Columns.Add("EmpId", typeof(int));
                dt.Columns.Add("EmpCode");
                dt.Columns.Add("FirstName");
                dt.Columns.Add("LastName");
                dt.Columns.Add("FuelId", typeof(int));
                dt.Columns.Add("FuelDate", typeof(DateTime));
                dt.Columns.Add("STATUS", typeof(int));
                dt.Columns.Add("FuelCategoryId", typeof(int));
                dt.Columns.Add("FuelCategoryName");
                dt.Columns.Add("VehName");
                dt.Columns.Add("VehTypeId", typeof(int));
                dt.Columns.Add("VehTypeName");               
                dt.Columns.Add("DistFlag", typeof(int));
                dt.Columns.Add("TotalDist", typeof(double));
                dt.Columns.Add("DistFrom");
                dt.Columns.Add("DistTo");
                dt.Columns.Add("PayMethod", typeof(int));
                dt.Columns.Add("PayMethodName");
                dt.Columns.Add("Notes");
                dt.Columns.Add("isBillable", typeof(int));
                dt.Columns.Add("FuelAmt", typeof(double));
                
                string sp = string.Empty;                
                SqlParameter[] sparam=null;
                // Only these two mode strings set sp and sparam, and the match is exact and
                // case-sensitive.
                switch(vMode)
                {
                    case "First":
                        sp = "spGetFuelRequests";
                        sparam=new SqlParameter[4];
                        sparam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        sparam[0].Value = plimit;
                        sparam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        sparam[1].Value = pPageNo;
                        sparam[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        sparam[2].Value = pStatus;
                        sparam[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        sparam[3].Value = vUserId;
                        break;
                    case "SFirst":
                        sp = "spGetSearchFuelRequests";
                        sparam = new SqlParameter[5];
                        sparam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        sparam[0].Value = plimit;
                        sparam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        sparam[1].Value = pPageNo;
                        sparam[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        sparam[2].Value = pStatus;
                        sparam[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        sparam[3].Value = vUserId;
                        // The search text is declared as NVarChar with a size of 50.
                        sparam[4] = new SqlParameter("@SearchString", SqlDbType.NVarChar,50);
                        sparam[4].Value = vSearchString;
                        break;
                }                                        
                lcon = ocSql.OpenDatabaseConnection();

                using (SqlDataReader dr = ocSql.ExecuteReader(
                    lcon, CommandType.StoredProcedure, sp, sparam))
                {
                    while (dr.Read())
                    {
                        // FuelDate is formatted as "yyyy-MM-dd" and then stored in a DateTime
                        // column. The table converts it back and holds midnight, so a time such as
                        // 14:30 is lost. The int and double columns convert reader values in the
                        // same way, and a value that cannot convert throws into the catch.
                        dt.Rows.Add(dr["FuelReqId"], dr["EmpId"],dr["EmpCode"], dr["FirstName"],
                            dr["LastName"], dr["FuelId"], Convert.ToDateTime(dr["FuelDate"]).ToString("yyyy-MM-dd"), dr["STATUS"],
                            dr["FuelCategoryId"],dr["FuelCategoryName"],dr["VehName"],dr["VehTypeId"],dr["VehTypeName"],dr["DistFlag"],
                            dr["TotalDist"],dr["DistFrom"],dr["DistTo"], dr["PayMethod"],dr["PayMethodName"],dr["Notes"],dr["isBillable"],dr["FuelAmt"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelRequests " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Expense counterpart of GetFuelRequests. It uses the same "First" and "SFirst" switch,
        /// here with spGetExpenseRequests and spGetSearchExpenseRequests, and the same parameters.
        /// It fills 15 columns, and ExpDate gets the same date-only treatment, losing its time.
        /// </summary>
        public DataTable GetExpenseRequests(int pStatus, int plimit, int pPageNo, int vUserId,string vMode,string vSearchString)
        {
            SqlConnection lcon = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpReqId", typeof(int));
                dt.Columns.Add("EmpId", typeof(int));
                dt.Columns.Add("EmpCode");
                dt.Columns.Add("FirstName");
                dt.Columns.Add("LastName");
                dt.Columns.Add("ExPId", typeof(int));
                dt.Columns.Add("ExpDate", typeof(DateTime));
                dt.Columns.Add("STATUS", typeof(int));
                dt.Columns.Add("ExpMerchant");
                dt.Columns.Add("ExpCategoryId", typeof(int));
                dt.Columns.Add("ExpCategoryName");
                dt.Columns.Add("PayMethod", typeof(int));
                dt.Columns.Add("PayMethodName");               
                dt.Columns.Add("Notes");                
                dt.Columns.Add("isBillable", typeof(int));

                string sp = string.Empty;
                SqlParameter[] sparam = null;
                switch (vMode)
                {
                    case "First":
                        sp = "spGetExpenseRequests";
                        sparam = new SqlParameter[4];
                        sparam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        sparam[0].Value = plimit;
                        sparam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        sparam[1].Value = pPageNo;
                        sparam[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        sparam[2].Value = pStatus;
                        sparam[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        sparam[3].Value = vUserId;
                        break;
                    case "SFirst":
                        sp = "spGetSearchExpenseRequests";
                        sparam = new SqlParameter[5];
                        sparam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                        sparam[0].Value = plimit;
                        sparam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                        sparam[1].Value = pPageNo;
                        sparam[2] = new SqlParameter("@pStatus", SqlDbType.BigInt);
                        sparam[2].Value = pStatus;
                        sparam[3] = new SqlParameter("@vUserId", SqlDbType.BigInt);
                        sparam[3].Value = vUserId;
                        sparam[4] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50);
                        sparam[4].Value = vSearchString;
                        break;
                }
                lcon = ocSql.OpenDatabaseConnection();

                using (SqlDataReader dr = ocSql.ExecuteReader(
                    lcon, CommandType.StoredProcedure, sp, sparam))
                {
                    while (dr.Read())
                    {
                        // Positional again: these arguments must stay in the column order declared
                        // above, or values land in the wrong columns or fail type conversion.
                        dt.Rows.Add(dr["ExpReqId"], dr["EmpId"],dr["EmpCode"],dr["FirstName"]
                            ,dr["LastName"], dr["ExPId"],Convert.ToDateTime(dr["ExpDate"]).ToString("yyyy-MM-dd"), dr["STATUS"]
                            ,dr["ExpMerchant"],dr["ExpCategoryId"],dr["ExpCategoryName"], dr["PayMethod"],dr["PayMethodName"],dr["Notes"],dr["isBillable"]);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpenseRequests :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Loads the payment methods through spGetPaymentMethod, which takes no parameters, so the
        /// array is empty. Unlike the other readers here, the reader sits in a variable and is
        /// closed explicitly in finally rather than by a using block.
        /// </summary>
        public DataTable GetPaymentMethod()
        {
            DataTable dt = new DataTable();
            SqlConnection lcon = new SqlConnection();
            // Stays null if opening the connection or running the procedure throws, which is why
            // finally checks it before closing.
            SqlDataReader dr = null;

            try
            {
                ClearErrors();
                dt.Columns.Add("Id");
                dt.Columns.Add("Name");
                string sp = "spGetPaymentMethod";
                SqlParameter[] sparam = new SqlParameter[0];
                lcon = ocSql.OpenDatabaseConnection();
                dr = ocSql.ExecuteReader(lcon,CommandType.StoredProcedure, sp,
                                         sparam);

                while (dr.Read())
                {
                    // ToString turns a DBNull name into an empty string. Id goes into an untyped
                    // column and is stored in its string form.
                    dt.Rows.Add(dr["Id"],dr["PaymentMethod"].ToString());
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag=true;
                cErrorLog="db_GetPaymentMethod :-" + ex.Message;
                return null;
            }
            finally
            {
                // The reader is closed before the connection is handed back.
                if (dr != null)
                    dr.Close();
                ocSql.CloseDatabaseConncetion(lcon);
            }
        }

        /// <summary>
        /// Inserts a new expense category through spStoreExpCategory, with CreatedOn taken from
        /// this machine's clock. Only the GL code is passed, not a GL id as in the update. catType
        /// goes as BigInt here, but UpdateExpCateGory sends it as TinyInt, which limits updates to
        /// 0 through 255. Returns true unless an exception occurs.
        /// </summary>
        public bool StoreExpCategory(string glCode, string vCategoryName, int payType, int vUserId,int catType)
        {
            try
            {
                ClearErrors();
                string sp = "spStoreExpCategory";
                SqlParameter[] param = new SqlParameter[6];
                param[0] = new SqlParameter("@CategoryName", SqlDbType.NVarChar);
                param[0].Value = vCategoryName;

                param[1] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                param[1].Value = vUserId;

                param[2] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                param[2].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                param[3] = new SqlParameter("@glCode", SqlDbType.NVarChar);
                param[3].Value = glCode;

                param[4] = new SqlParameter("@payId", SqlDbType.BigInt);
                param[4].Value = payType;

                param[5] = new SqlParameter("@catType", SqlDbType.BigInt);
                param[5].Value = catType;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sp, param);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreExpCategory :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Rewrites an existing category's name, GL id and code, payment method and type through
        /// spUpdateExpCateGory. UpdatedOn is taken from this machine's clock to whole seconds. On
        /// error it logs with the "DB_UpdateExpCateGory :" prefix and returns false.
        /// </summary>
        public bool UpdateExpCateGory(int CateId, string vCategoryName, int vGLId, string vGLCode
         , int vPayId, int vUserId, int catType)
        {
            try
            {
                ClearErrors();
                string sp = "spUpdateExpCateGory";
                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@CateId", SqlDbType.BigInt);
                param[0].Value = CateId;

                param[1] = new SqlParameter("@CateName", SqlDbType.NVarChar);
                param[1].Value = vCategoryName;

                param[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                param[2].Value = vUserId;

                param[3] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                param[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                param[4] = new SqlParameter("@glId", SqlDbType.BigInt);
                param[4].Value = vGLId;

                param[5] = new SqlParameter("@glCode", SqlDbType.NVarChar);
                param[5].Value = vGLCode;

                param[6] = new SqlParameter("@PayId", SqlDbType.BigInt);
                param[6].Value = vPayId;

                // TinyInt allows only 0 through 255; a larger catType makes the call fail into the
                // catch.
                param[7] = new SqlParameter("@catType", SqlDbType.TinyInt);
                param[7].Value = catType;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sp, param);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpCateGory :" + ex.Message;
                return false;
            }
        }
    }
}
