/*
 * Wraps stored-procedure calls, plus one plain SQL query, for expense and fuel requests, BP number
 * records, credit card entries, request deletions and GL codes. Each public method builds its
 * SqlParameter array and hands it to ocSql. Reading methods open their own connection, copy each
 * row into a new DataTable with fixed column names, and close the connection in finally. Writing
 * methods pass ocSql.connString() to ExecuteNonQuery instead. Most methods start with ClearErrors.
 * On an exception they set cErrorFlag and cErrorLog and return a sentinel (null, false, 0 or -2)
 * rather than throwing, so callers must check the return value or the flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;
using System.Data.Common;
using Jayrock.Json;
namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        /// <summary>
        /// Inserts a BP number record through sp_AddBPNumber and returns the rows the procedure
        /// sends back as an Id/Access table. It returns null if anything fails, with the reason in
        /// cErrorLog.
        /// </summary>
        public DataTable AddBPNumber(DateTime vCurrDate, int vUserId, int vEmpId, int vFlag, int vExpFuelMastId, int vType, string vBankName, string vAccountNo, string vSortCode, string vBPNumber, string vEmail, string vAccountName)
        {
            // Starts as an unopened connection so the finally block always has a non-null object
            // to pass to CloseDatabaseConncetion, even when opening fails.
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dtT = new DataTable();
                // Both columns are typed int, so a returned value that cannot be stored as an int
                // throws inside the loop and the whole call returns null.
                dtT.Columns.Add("Id", typeof(int));
                dtT.Columns.Add("Access", typeof(int));

                SqlParameter[] cmdParams = new SqlParameter[16];
                string cmdText = "sp_AddBPNumber";
                cnn = ocSql.OpenDatabaseConnection();

                cmdParams[0] = new SqlParameter("@Date", System.Data.SqlDbType.DateTime);
                // The date goes in as a formatted string and is converted to DateTime only when
                // the command runs; the format drops milliseconds.
                cmdParams[0].Value = vCurrDate.ToString("yyyy-MM-dd HH:mm:ss");

                cmdParams[1] = new SqlParameter("@Amt", System.Data.SqlDbType.Decimal);
                // Amount and notes are fixed at zero and empty for this kind of record; the caller
                // cannot set them.
                cmdParams[1].Value = decimal.Zero;

                cmdParams[2] = new SqlParameter("@Notes", System.Data.SqlDbType.NVarChar);
                cmdParams[2].Value = "";

                cmdParams[3] = new SqlParameter("@UserId", System.Data.SqlDbType.BigInt);
                cmdParams[3].Value = vUserId;

                // TinyInt accepts only 0 to 255, so a vFlag or vType outside that range fails when
                // the command runs and the method returns null.
                cmdParams[4] = new SqlParameter("@Flag", System.Data.SqlDbType.TinyInt);
                cmdParams[4].Value = vFlag;

                cmdParams[5] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                cmdParams[5].Value = vEmpId;

                cmdParams[6] = new SqlParameter("@ExpFuelReqMastId", System.Data.SqlDbType.BigInt);
                cmdParams[6].Value = vExpFuelMastId;

                cmdParams[7] = new SqlParameter("@Type", System.Data.SqlDbType.TinyInt);
                cmdParams[7].Value = vType;

                cmdParams[8] = new SqlParameter("@BankName", System.Data.SqlDbType.NVarChar);
                cmdParams[8].Value = vBankName;

                cmdParams[9] = new SqlParameter("@AccountNo", System.Data.SqlDbType.NVarChar);
                cmdParams[9].Value = vAccountNo;

                cmdParams[10] = new SqlParameter("@SortCode", System.Data.SqlDbType.NVarChar);
                cmdParams[10].Value = vSortCode;

                cmdParams[11] = new SqlParameter("@EffectiveFrom", System.Data.SqlDbType.DateTime);
                // Only the date part is kept, so a vCurrDate at 14:30 becomes an effective start
                // at midnight of the same day.
                cmdParams[11].Value = vCurrDate.ToString("yyyy-MM-dd");

                cmdParams[12] = new SqlParameter("@EffectiveTo", System.Data.SqlDbType.DateTime);
                // The end of the effective range is a fixed far-future date, so a new record stays
                // open-ended until the procedure or a later update closes it.
                cmdParams[12].Value = Convert.ToDateTime("2100-01-1").ToString("yyyy-MM-dd");

                cmdParams[13] = new SqlParameter("@BPNumber", System.Data.SqlDbType.NVarChar);
                cmdParams[13].Value = vBPNumber;

                cmdParams[14] = new SqlParameter("@Email", System.Data.SqlDbType.NVarChar);
                cmdParams[14].Value = vEmail;

                cmdParams[15] = new SqlParameter("@AccountName", System.Data.SqlDbType.NVarChar);
                cmdParams[15].Value = vAccountName;

                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // Reads the lower-case "id" column from the reader; the table's own column is
                    // "Id".
                    dtT.Rows.Add(odr["id"], odr["Access"]);
                }
                // The reader is closed before returning; the connection itself is closed in
                // finally.
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddBPNumber :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Lists the BP number entries for one request as display strings. Dates are formatted
        /// here, and first and last names are joined into a single field.
        /// </summary>
        public DataTable GetBPNumberData(int vExpFuelReqMastId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dtT = new DataTable();
                // These columns are untyped and therefore hold strings or the raw reader objects,
                // which is why dates are preformatted below.
                dtT.Columns.Add("BPNumberId");
                dtT.Columns.Add("Date");
                dtT.Columns.Add("Notes");
                dtT.Columns.Add("CreatedBy");
                dtT.Columns.Add("CreatedByEmpCode");
                dtT.Columns.Add("CreatedByEmpName");
                dtT.Columns.Add("CreatedOn");
                dtT.Columns.Add("EmpId");
                dtT.Columns.Add("EmpName");

                string cmdText = "spGetBP_NumberData";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@ExpFuelReqMastId", System.Data.SqlDbType.BigInt);
                cmdParams[0].Value = vExpFuelReqMastId;

                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // Date is shown as dd/MM/yyyy and CreatedOn as dd-MM-yyyy with time. A DBNull
                    // in either column cannot be converted by Convert.ToDateTime, and the call
                    // then returns null. In a name pair a DBNull part adds as empty text, so
                    // FirstName "Ann" with a null LastName gives "Ann ".
                    dtT.Rows.Add(odr["id"],
                        Convert.ToDateTime(odr["Date"]).ToString("dd/MM/yyyy"),
                        odr["Notes"],
                         odr["CreatedBy"],
                         odr["Emp_Code"],
                         odr["FirstName"] + " " + odr["LastName"],
                         Convert.ToDateTime(odr["CreatedOn"]).ToString("dd-MM-yyyy HH:mm:ss"),
                         odr["EmpId"],
                         odr["AFirstName"] + " " + odr["ALastName"]);
                }
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetBPNumberData : " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Sets the stored file name of one expense item detail row through sp_UpdateFileName. It
        /// returns true when the procedure call completes without an exception and makes no check
        /// that a row was changed.
        /// </summary>
        public bool UpdateExpIteDetFileName(int vExpItemDetId, string vFileName)
        {
            try
            {
                ClearErrors();
                string cmdText = "sp_UpdateFileName";
                SqlParameter[] _SqlPrams = new SqlParameter[2];
                _SqlPrams[0] = new SqlParameter("@ExpItemDetId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = vExpItemDetId;

                _SqlPrams[1] = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[1].Value = vFileName;

                // Passes a connection string rather than an open connection, so ocSql handles this
                // call's connection and no finally block is needed here.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpIteDetFileName :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Updates a BP number record through sp_UpdateBpNumber, sending both the old and new
        /// request master ids so the procedure can move the record between requests.
        /// </summary>
        public bool UpdateBPNumberData(int vOldExpFuelMastId, int vNewExpFuelMastId, string vBankName, string vAccountNo, string vSortCode, DateTime vCurrDate, string vBPNumber, int vUserId, int vEmpId, string vEmail, string vAccountName)
        {
            try
            {
                ClearErrors();
                string cmdText = "sp_UpdateBpNumber";
                SqlParameter[] _SqlPrams = new SqlParameter[12];
                _SqlPrams[0] = new SqlParameter("@OldEFReqMastId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = vOldExpFuelMastId;

                _SqlPrams[1] = new SqlParameter("@NewFReqMastId", System.Data.SqlDbType.BigInt);
                _SqlPrams[1].Value = vNewExpFuelMastId;

                _SqlPrams[2] = new SqlParameter("@BankName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[2].Value = vBankName;

                _SqlPrams[3] = new SqlParameter("@AccountNo", System.Data.SqlDbType.NVarChar);
                _SqlPrams[3].Value = vAccountNo;

                _SqlPrams[4] = new SqlParameter("@SortCode", System.Data.SqlDbType.NVarChar);
                _SqlPrams[4].Value = vSortCode;

                _SqlPrams[5] = new SqlParameter("@EffectiveFrom", System.Data.SqlDbType.DateTime);
                // As in AddBPNumber, the start keeps only the date part and the end is the same
                // fixed far-future date, so both methods give a record the same open-ended range.
                _SqlPrams[5].Value = vCurrDate.ToString("yyyy-MM-dd");

                _SqlPrams[6] = new SqlParameter("@EffectiveTo", System.Data.SqlDbType.DateTime);
                _SqlPrams[6].Value = Convert.ToDateTime("2100-01-1").ToString("yyyy-MM-dd");

                _SqlPrams[7] = new SqlParameter("@BPNumber", System.Data.SqlDbType.NVarChar);
                _SqlPrams[7].Value = vBPNumber;

                _SqlPrams[8] = new SqlParameter("@UserId", System.Data.SqlDbType.BigInt);
                _SqlPrams[8].Value = vUserId;

                _SqlPrams[9] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                _SqlPrams[9].Value = vEmpId;

                _SqlPrams[10] = new SqlParameter("@Email", System.Data.SqlDbType.NVarChar);
                _SqlPrams[10].Value = vEmail;

                _SqlPrams[11] = new SqlParameter("@AccountName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[11].Value = vAccountName;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateBPNumberData :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Sets the stored file name of one fuel detail row. It works like UpdateExpIteDetFileName
        /// but targets a different procedure and id parameter.
        /// </summary>
        public bool UpdateFuelFileName(int FuelDetId, string vFileName)
        {
            try
            {
                ClearErrors();
                string cmdText = "sp_UpdateFuelFileName";
                SqlParameter[] _SqlPrams = new SqlParameter[2];
                _SqlPrams[0] = new SqlParameter("@FuelDetId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = FuelDetId;

                _SqlPrams[1] = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[1].Value = vFileName;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateFuelFileName :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Inserts a credit card master row through sp_AddCreditCardMastData. The creation time is
        /// taken from the local clock here, not from the caller.
        /// </summary>
        public bool AddCreditCardMaster(DateTime vDate, string vDesc, int vEmpId, decimal vAmount, int vUserId, string vFileName, int vParentId,int vFlag)
        {
            try
            {
                ClearErrors();
                string cmdText = "sp_AddCreditCardMastData";
                SqlParameter[] _SqlPrams = new SqlParameter[9];
                _SqlPrams[0] = new SqlParameter("@Date", System.Data.SqlDbType.DateTime);
                _SqlPrams[0].Value = vDate.ToString("yyyy-MM-dd HH:mm:ss");


                _SqlPrams[1] = new SqlParameter("@description", System.Data.SqlDbType.NVarChar);
                _SqlPrams[1].Value = vDesc;


                _SqlPrams[2] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                _SqlPrams[2].Value = vEmpId;

                _SqlPrams[3] = new SqlParameter("@Amount", System.Data.SqlDbType.Decimal);
                _SqlPrams[3].Value = vAmount;

                _SqlPrams[4] = new SqlParameter("@CreatedBy", System.Data.SqlDbType.BigInt);
                _SqlPrams[4].Value = vUserId;

                _SqlPrams[5] = new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime);
                // DateTime.Now is the web or app server's local time, formatted to whole seconds;
                // it is not the database server's clock.
                _SqlPrams[5].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                _SqlPrams[6] = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[6].Value = vFileName;

                _SqlPrams[7] = new SqlParameter("@ParentId", System.Data.SqlDbType.BigInt);
                // The parent id goes straight into the parameter; any meaning of zero or a
                // negative value is decided inside the procedure.
                _SqlPrams[7].Value = vParentId;

                _SqlPrams[8] = new SqlParameter("@Flag", System.Data.SqlDbType.Int);
                // This Flag parameter is Int, so unlike the TinyInt flag in AddBPNumber it is not
                // limited to 0 to 255.
                _SqlPrams[8].Value = vFlag;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddCreditCardMaster :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Returns the credit card rows linked to one expense request as a five-column table, or
        /// null on failure.
        /// </summary>
        public DataTable GetCreditCardDataByExpReqMastId(int vExpReqId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();

                DataTable dtT = new DataTable();
                dtT.Columns.Add("Id");
                dtT.Columns.Add("Date");
                dtT.Columns.Add("Description");
                dtT.Columns.Add("EmpId");
                dtT.Columns.Add("Amount");

                string cmdText = "sp_GetCreditCardDataByExpReqMastId";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@ExpReqMastId", System.Data.SqlDbType.BigInt);
                cmdParams[0].Value = vExpReqId;
                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // The reader's Emp_Id column is stored under the table name EmpId; Date and
                    // Amount are copied as raw objects without formatting.
                    dtT.Rows.Add(odr["Id"], odr["Date"], odr["Description"], odr["Emp_Id"], odr["Amount"]);
                }
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCreditCardDataByExpReqMastId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Sets the file name on one credit card master row. It returns true when no exception
        /// occurs, whether or not a row matched.
        /// </summary>
        public bool UpdateFileNameById(int vCredCardMastId, string vFileName)
        {
            try
            {
                ClearErrors();
                string cmdText = "sp_UpdateFileNameById";
                SqlParameter[] _SqlPrams = new SqlParameter[2];
                _SqlPrams[0] = new SqlParameter("@CredCarMastId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = vCredCardMastId;

                _SqlPrams[1] = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar);
                _SqlPrams[1].Value = vFileName;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateFileNameById :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Looks up an employee's numeric Id from their employee code with a parameterized text
        /// query rather than a stored procedure.
        /// </summary>
        public int GetEmpId(string vEmpCode)
        {
            int vEmpId;
            try
            {
                // Unlike the other methods this one does not call ClearErrors, so when it succeeds
                // cErrorFlag keeps whatever an earlier call left there.
                string str = "Select Id From Employees Where Emp_Code=@EmpCode";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@EmpCode", System.Data.SqlDbType.NVarChar);
                // A null code is sent as DBNull, and an equality test against NULL matches no row
                // in SQL.
                cmdParams[0].Value = (object)vEmpCode ?? DBNull.Value;
                // Convert.ToInt32 turns a null scalar into 0, so a missing employee and a failed
                // lookup both give 0; only cErrorFlag tells them apart.
                vEmpId = Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), System.Data.CommandType.Text, str, cmdParams));
                return vEmpId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpId :" + ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Returns an employee's credit card master rows filtered by a status value, including the
        /// file name and the linked request id.
        /// </summary>
        public DataTable GetCreditCardDataByEmpId(int vEmpId,int vStatus)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();

                DataTable dtT = new DataTable();
                dtT.Columns.Add("Id");
                dtT.Columns.Add("Date");
                dtT.Columns.Add("Description");
                dtT.Columns.Add("Amount");
                dtT.Columns.Add("FileName");
                dtT.Columns.Add("ExpFueId");

                string cmdText = "sp_GetCredCarMastDataByEmpId";
                SqlParameter[] cmdParams = new SqlParameter[2];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                cmdParams[0].Value = vEmpId;

                // The status is passed as-is; which values select which rows is decided by the
                // procedure.
                cmdParams[1] = new SqlParameter("@Status", System.Data.SqlDbType.Int);
                cmdParams[1].Value = vStatus;

                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // The reader column ExpFueReqId is stored under the shorter table name
                    // ExpFueId, and callers must use that table name.
                    dtT.Rows.Add(odr["Id"], odr["Date"], odr["Description"], odr["Amount"], odr["FileName"], odr["ExpFueReqId"]);
                }
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCreditCardDataByEmpId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Fetches category and payment-type names for the given ids and category type, returning
        /// Id, Name, PayId and PayName columns.
        /// </summary>
        public DataTable GetCatPayById(int catId, int payId, int CatType)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dtT = new DataTable();
                dtT.Columns.Add("Id");
                dtT.Columns.Add("Name");
                dtT.Columns.Add("PayId");
                dtT.Columns.Add("PayName");
                string cmdText = "spGetCatAndPayById";
                SqlParameter[] cmdParams = new SqlParameter[3];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@catId", System.Data.SqlDbType.BigInt);
                cmdParams[0].Value = catId;
                cmdParams[1] = new SqlParameter("@payId", System.Data.SqlDbType.BigInt);
                cmdParams[1].Value = payId;
                cmdParams[2] = new SqlParameter("@catType", System.Data.SqlDbType.TinyInt);
                // CatType is sent as TinyInt, so values above 255 or below 0 fail when the command
                // runs and the method returns null.
                cmdParams[2].Value = CatType;
                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    dtT.Rows.Add(odr["Category_Id"], odr["Name"], odr["Pay_Type_Id"], odr["PaymentMethod"]);
                }
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // This log prefix uses the "name DB#" form rather than "DB_name :", so searching
                // the logs needs both forms.
                cErrorLog = "GetCatByPayId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Lists requests whose dates fall between fDate and tDate. Whether the bounds are
        /// inclusive depends on the procedure.
        /// </summary>
        public DataTable GetExpFuelReqDetailByDate(DateTime fDate, DateTime tDate)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dtT = new DataTable();
                dtT.Columns.Add("ExpFuelReqId");
                dtT.Columns.Add("EmpId");
                dtT.Columns.Add("ReqDate");
                dtT.Columns.Add("Req_Type");
                dtT.Columns.Add("CreatedDate");
                string cmdText = "sp_GetExpFuelReqDetailByDate";
                SqlParameter[] cmdParams = new SqlParameter[2];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@fDate", System.Data.SqlDbType.DateTime);
                // Unlike the other date parameters here, these are sent as DateTime values with
                // their full time part, so a tDate at midnight may leave out later times on that
                // day.
                cmdParams[0].Value = fDate;
                cmdParams[1] = new SqlParameter("@tDate", System.Data.SqlDbType.DateTime);
                cmdParams[1].Value = tDate;
                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // The reader's Date and CreatedOn columns are stored as ReqDate and
                    // CreatedDate.
                    dtT.Rows.Add(odr["ExpFuelReqId"], odr["EmpId"], odr["Date"], odr["Req_Type"], odr["CreatedOn"]);
                }
                odr.Close();
                return dtT;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpFuelReqDetailByDate DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Returns the action status of a request for one employee. It picks one of four procedures
        /// from the request type. The result is -1 when the procedure returns no row and -2 when an
        /// exception occurs.
        /// </summary>
        public int GetActionStatus(int pEmpId, int ExpReqId, int vReqType)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "";
                SqlParameter[] cmdParams = null;
                int ActionStatus = -1;
                string vReqTypeDesc = string.Empty;
                // Expense and PettyCash share a description, so both use the same expense
                // procedure. Any other type leaves the description empty and matches no case
                // below.
                if (vReqType == (int)ExpFuelEnum.ReqType.Expense || vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                { vReqTypeDesc = "Expense"; }
                else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                { vReqTypeDesc = "Fuel"; }
                else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                { vReqTypeDesc = "BP Number"; }
                else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                { vReqTypeDesc = "Credit Card"; }

                // All four cases build the same two parameters and differ only in the procedure
                // name.
                switch (vReqTypeDesc)
                {
                    case "Expense":
                        cmdText = "sp_GetExpActionStatus";
                        cmdParams = new SqlParameter[2];
                        cmdParams[0] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                        cmdParams[0].Value = pEmpId;
                        cmdParams[1] = new SqlParameter("@ExpReqId", System.Data.SqlDbType.BigInt);
                        cmdParams[1].Value = ExpReqId;
                        break;
                    case "Fuel":
                        cmdText = "sp_GetFuelActionStatus";
                        cmdParams = new SqlParameter[2];
                        cmdParams[0] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                        cmdParams[0].Value = pEmpId;
                        cmdParams[1] = new SqlParameter("@ExpReqId", System.Data.SqlDbType.BigInt);
                        cmdParams[1].Value = ExpReqId;
                        break;
                    case "BP Number":
                        cmdText = "sp_GetBPNoActionStatus";
                        cmdParams = new SqlParameter[2];
                        cmdParams[0] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                        cmdParams[0].Value = pEmpId;
                        cmdParams[1] = new SqlParameter("@ExpReqId", System.Data.SqlDbType.BigInt);
                        cmdParams[1].Value = ExpReqId;
                        break;
                    case "Credit Card":
                        cmdText = "sp_GetCreditCardActionStatus";
                        cmdParams = new SqlParameter[2];
                        cmdParams[0] = new SqlParameter("@EmpId", System.Data.SqlDbType.BigInt);
                        cmdParams[0].Value = pEmpId;
                        cmdParams[1] = new SqlParameter("@ExpReqId", System.Data.SqlDbType.BigInt);
                        cmdParams[1].Value = ExpReqId;
                        break;
                }
                // When no case matched, cmdText is still empty and cmdParams still null when they
                // are passed to the reader.
                cnn = ocSql.OpenDatabaseConnection();
                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                // If several rows come back, each overwrites the last, so the final row's
                // ActionStatus is the one returned.
                while (odr.Read())
                {
                    ActionStatus = Convert.ToInt32(odr["ActionStatus"]);
                }
                odr.Close();
                return ActionStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetActionStatus :" + ex.Message;
                return -2;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Deletes the expense item rows for one expense id through spDelExpItem and returns false
        /// with a logged message on failure.
        /// </summary>
        public bool DelExpEmpItemEntry(int pExpFuelId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "spDelExpItem";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@vExpId", SqlDbType.BigInt);
                cmdParams[0].Value = pExpFuelId;
                // Each delete method runs its own ExecuteNonQuery on its own connection string,
                // and the methods share no connection or transaction object.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, cmdParams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelExpEmpItemEntry :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Deletes the document rows stored for one expense/fuel id through spDelExpFuelDoc.
        /// </summary>
        public bool DelExpEmpDocEntry(int pExpFuelId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "spDelExpFuelDoc";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@vExpFuelId", SqlDbType.BigInt);
                cmdParams[0].Value = pExpFuelId;
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, cmdParams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelExpEmpDocEntry :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Deletes a fuel request by its request id through spDelFuelReq. What related rows go with
        /// it is decided by the procedure.
        /// </summary>
        public bool DelFuelRequest(int pExpReqId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "spDelFuelReq";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@vExpFuelReqId", SqlDbType.BigInt);
                cmdParams[0].Value = pExpReqId;
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, cmdParams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelFuelRequest :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Deletes a BP number request by its request id. It takes the same parameter name as the
        /// fuel and combined request deletes but calls a different procedure.
        /// </summary>
        public bool DelBPNumberRequest(int pExpReqId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "spDelBPNumberReq";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@vExpFuelReqId", SqlDbType.BigInt);
                cmdParams[0].Value = pExpReqId;
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, cmdParams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelBPNumberRequest :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Deletes an expense/fuel request entry by its request id through spDelExpFuelReq.
        /// </summary>
        public bool DelExpFuelReqEntry(int pExpReqId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                string cmdText = "spDelExpFuelReq";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cmdParams[0] = new SqlParameter("@vExpFuelReqId", SqlDbType.BigInt);
                cmdParams[0].Value = pExpReqId;
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, cmdParams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelExpFuelReqEntry :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns the expense ids belonging to one request as a single-column table. Callers can
        /// walk it, for example to delete each id's items and documents.
        /// </summary>
        public DataTable GetExpIdByExpReqId(int pExpReqId)
        {
            SqlConnection cnn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable dtL = new DataTable();
                dtL.Columns.Add("ExpId");
                string cmdText = "spGetExpIdByExpReqId";
                SqlParameter[] cmdParams = new SqlParameter[1];
                cnn = ocSql.OpenDatabaseConnection();
                cmdParams[0] = new SqlParameter("@ExpReqId", System.Data.SqlDbType.BigInt);
                cmdParams[0].Value = pExpReqId;
                SqlDataReader odr = ocSql.ExecuteReader(cnn, CommandType.StoredProcedure, cmdText, cmdParams);
                while (odr.Read())
                {
                    // The reader's ExpFuel_Id column is stored under the table name ExpId; an
                    // empty table means the request has no linked ids.
                    dtL.Rows.Add(odr["ExpFuel_Id"]);
                }
                odr.Close();
                return dtL;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpIdByExpReqId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cnn);
            }
        }
        /// <summary>
        /// Changes an existing GL code entry, identified by glId, for a category and stamps it with
        /// the updating user and the local time.
        /// </summary>
        public bool UpdateExpGLcode(int glId, int CateId, string glCode, int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spUpdateExpGLCode";
                SqlParameter[] _SqlPrams = new SqlParameter[5];
                _SqlPrams[0] = new SqlParameter("@GLId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = glId;

                _SqlPrams[1] = new SqlParameter("@CateId", System.Data.SqlDbType.BigInt);
                _SqlPrams[1].Value = CateId;

                _SqlPrams[2] = new SqlParameter("@gLcode", System.Data.SqlDbType.NVarChar);
                _SqlPrams[2].Value = glCode;

                _SqlPrams[3] = new SqlParameter("@UpdatedBy", System.Data.SqlDbType.BigInt);
                _SqlPrams[3].Value = vUserId;

                _SqlPrams[4] = new SqlParameter("@UpdatedOn", System.Data.SqlDbType.DateTime);
                // The update time is the server's local clock truncated to whole seconds, the same
                // as the creation stamps in this class.
                _SqlPrams[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpGLcode :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Adds a GL code for a category with the creating user and the local time. Whether a
        /// duplicate code or category is rejected is left to the procedure, and any error it raises
        /// comes back here as false.
        /// </summary>
        public bool StoreExpGLCode(int vCategoryId, string gLCode,int vUserId)
        {
            try
            {
                ClearErrors();
                string cmdText = "spStoreExpGLCode";
                SqlParameter[] _SqlPrams = new SqlParameter[4];
                _SqlPrams[0] = new SqlParameter("@CategoryId", System.Data.SqlDbType.BigInt);
                _SqlPrams[0].Value = vCategoryId;

                _SqlPrams[1] = new SqlParameter("@glCode", System.Data.SqlDbType.NVarChar);
                _SqlPrams[1].Value = gLCode;

                _SqlPrams[2] = new SqlParameter("@CreatedBy", System.Data.SqlDbType.BigInt);
                _SqlPrams[2].Value = vUserId;

                _SqlPrams[3] = new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime);
                _SqlPrams[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, _SqlPrams);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreExpGLCode :" + ex.Message;
                return false;
            }
        }
    }
}
