/*
 * Reads and writes credit card expense records through stored procedures, using a ClsSQLHelper
 * built for one account id. Query methods open a connection, copy each reader row into a DataTable
 * with fixed and renamed columns, and close the connection in finally. Write methods pass a
 * connection string to ExecuteNonQuery instead of an open connection. Every data method first
 * resets the shared error state; on any exception it sets ErrorFlag, writes a prefixed message
 * into ErrorLog and returns null or false. A null or false result is therefore the failure signal,
 * and ErrorLog must be read before the next call on the same instance clears it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

/*
 * Description : DB related calls for credit card expenses
 */

namespace BeldeRix
{
    /// <summary>
    /// One instance keeps a single error state for all of its methods, so any two calls on it share
    /// ErrorFlag and ErrorLog.
    /// </summary>
    public class CreditCardDBHelper
    {
        //Deffining Connection String as Global Variable
        ClsSQLHelper ocSql;
        //Deffining class level variable to store the error occured while implementing the method of class
        private int cAccountId = 0;
        /// <summary>
        /// Set together in every catch block and reset together by ClearErrors; cErrorLog stays
        /// null until one of those has run.
        /// </summary>
        private bool cErrorFlag;
        private string cErrorLog;


        //Constructor of the class
        public CreditCardDBHelper(int AccountId)
        {
            cAccountId = AccountId;
            // The helper is created once here and reused by every method, so all calls use the
            // account id given to this constructor.
            ocSql = new ClsSQLHelper(cAccountId);
        }

        //Method to clear the errors occured in the class
        public void ClearErrors()
        {
            // Each data method calls this first, so an error left by an earlier call never
            // survives a later successful one.
            cErrorFlag = false;
            cErrorLog = String.Empty;
        }

        //Property to Hold Short Description of the error
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        //Property to Hold the complete error log description 
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        /* Method Name : spGetEmpCreditCardDetails
         * CreatedOn : 14-05-13
         */
        public DataTable spGetEmpCreditCardDetails(int vEmpId, DateTime vFromDate, DateTime vToDate)
        {
            // Starts as null, so the finally block still has a value to pass if opening the
            // connection throws.
            SqlConnection sqlConn = null;

            try
            {
                ClearErrors();
                DataTable ltEmp = new DataTable();

                // Some columns are typed, so Rows.Add converts each reader value into int,
                // DateTime or double, and a value that cannot convert throws into the catch below.
                ltEmp.Columns.Add("ExpFueReqId", typeof(int));
                ltEmp.Columns.Add("EmpId", typeof(int));
                ltEmp.Columns.Add("EmpCode");
                ltEmp.Columns.Add("FirstName");
                ltEmp.Columns.Add("LastName");
                ltEmp.Columns.Add("ExpFulId", typeof(int));
                ltEmp.Columns.Add("Date", typeof(DateTime));
                ltEmp.Columns.Add("CategoryId", typeof(int));
                ltEmp.Columns.Add("CategoryName");
                ltEmp.Columns.Add("Notes");
                ltEmp.Columns.Add("Amount", typeof(double));

                string cmdText = "spGetEmployeeCreditCardDetails";

                SqlParameter[] htIn = new SqlParameter[3];
                // The int id goes into a BigInt parameter; this widening cannot overflow.
                htIn[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[0].Value = vEmpId;

                htIn[1] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // The DateTime parameters are given date-only text, so both bounds reach the
                // procedure at midnight: a vToDate of 31 May 2013 18:00 is sent as 31 May 2013
                // 00:00.
                htIn[1].Value = vFromDate.ToString("yyyy-MM-dd");

                htIn[2] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                htIn[2].Value = vToDate.ToString("yyyy-MM-dd");

                sqlConn = ocSql.OpenDatabaseConnection();

                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);

                // Each reader row adds one table row; if any row fails to convert, the whole call
                // returns null rather than a partial table.
                while (dr.Read())
                {
                    // Values are matched to columns by position, so this order must follow the
                    // column list above; source names differ from table names (Id into
                    // ExpFueReqId, Emp_Code into EmpCode, Note into Notes). The date is written as
                    // yyyy-MM-dd text and parsed back by the DateTime column, so the time of day
                    // is lost: 14 May 2013 15:30 becomes 14 May 2013 00:00. A DBNull date makes
                    // Convert.ToDateTime throw.
                    ltEmp.Rows.Add(dr["Id"], dr["EmpId"], dr["Emp_Code"], dr["FirstName"],
                                  dr["LastName"], dr["ExpFulId"], Convert.ToDateTime(dr["Date"]).ToString("yyyy-MM-dd"), dr["CategoryId"], dr["CategoryName"], 
                                  dr["Note"], dr["Amount"]);
                }

                //Closing the reader
                dr.Close();
                // When the procedure returns no rows this is an empty table, not null.
                return ltEmp;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_spGetEmpCreditCardDetails :" + ex.Message;
                // Null means failure; callers must tell it apart from an empty table.
                return null;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is handed back
                // even when reading throws.
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        /* Method Name : DeleteCreditCardRequest
                * Description : This methid is used to delete the  credit card expenses
                * CreatedOn : 12/12/12
          */
        public bool DeleteCreditCardRequest(int pExpReqId)
        {
            try
            {
                //Clear Any Errors
                ClearErrors();

                string spName = "sp_DeleteCreditCardRequest";

                SqlParameter[] htIn = new SqlParameter[1];
                // The only input is the request id, sent as a BigInt.
                htIn[0] = new SqlParameter("@vExpFuelReqId", SqlDbType.BigInt);
                htIn[0].Value = pExpReqId;

                // This call is given a connection string, not an open connection, so the helper
                // manages that connection itself.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, spName, htIn);

                // True only means no exception was raised; nothing here checks that a row with
                // this id existed.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteCreditCardRequest :" + ex.Message;
                // The reason is left in ErrorLog for the caller.
                return false;
            }
        }

        /*Method name : GetCredCardCompInComData
         * CratedOn : 12/12/12
         */
        public DataTable GetCredCardCompInComData(int vCredCardMastId, int vStatus)
        {
            // Unlike the null start in other methods, this is an unopened connection object that
            // is replaced once OpenDatabaseConnection returns.
            SqlConnection sqlConn = new SqlConnection();


            try
            {
                //Clear Any Errors
                ClearErrors();

                DataTable ltCredCardCompData = new DataTable();

                // None of these columns is typed, so every value is stored in its string form.
                ltCredCardCompData.Columns.Add("Id");
                ltCredCardCompData.Columns.Add("Date");
                ltCredCardCompData.Columns.Add("Description");
                ltCredCardCompData.Columns.Add("Amount");
                ltCredCardCompData.Columns.Add("FileName");
                ltCredCardCompData.Columns.Add("Vat");
                ltCredCardCompData.Columns.Add("Gross_amt");
                ltCredCardCompData.Columns.Add("Vat_Nil");
                ltCredCardCompData.Columns.Add("CategoryId");
                ltCredCardCompData.Columns.Add("Category");
                ltCredCardCompData.Columns.Add("BranchName");
                ltCredCardCompData.Columns.Add("ReCharge_To");
                ltCredCardCompData.Columns.Add("EpxFuelReqMastId");
                ltCredCardCompData.Columns.Add("UploadDocFlag");
                ltCredCardCompData.Columns.Add("EmpId");
                ltCredCardCompData.Columns.Add("EmpName");


                string cmdText = "sp_GetCredCardCompInComData";

                SqlParameter[] htIn = new SqlParameter[2];
                // The connection is opened before the parameters are filled; an exception in
                // between still reaches the finally block.
                sqlConn = ocSql.OpenDatabaseConnection();

                htIn[0] = new SqlParameter("@CredCarMastId", SqlDbType.BigInt);
                htIn[0].Value = vCredCardMastId;

                // vStatus is passed through unchanged as an Int.
                htIn[1] = new SqlParameter("@Status", SqlDbType.Int);
                htIn[1].Value = vStatus;

                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);


                while (dr.Read())
                {
                    // The date becomes dd-MM-yyyy text, such as 14-05-2013. EmpName joins
                    // FirstName and LastName with a space, and a DBNull part becomes empty text,
                    // so a missing LastName leaves the first name with a trailing space. emp_id is
                    // read in lower case; SqlDataReader's name lookup falls back to a
                    // case-insensitive match.
                    ltCredCardCompData.Rows.Add(dr["Id"], Convert.ToDateTime(dr["Date"]).ToString("dd-MM-yyyy"), dr["Description"], dr["Amount"], dr["FileName"], dr["Vat"],
                                               dr["Gross_amt"], dr["Vat_Nil"], dr["CategoryId"], dr["Category"], dr["BranchName"], dr["ReCharge_To"], dr["EpxFuelReqMastId"],
                                               dr["UploadDocFlag"], dr["emp_id"], dr["FirstName"] + " " + dr["LastName"]);
                }

                //Closing the reader
                dr.Close();
                // An empty table means the procedure returned no rows for this master id and
                // status.
                return ltCredCardCompData;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCredCardCompInComData : " + ex.Message;
                // Null here, with the reason prefixed by DB_GetCredCardCompInComData in ErrorLog.
                return null;
            }
            finally
            {
                //Closing the database connection
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        /*Method name : AddCreditCard
                    * CratedOn : 12/12/12
                    */

        public DataTable AddCreditCard(int vUserId, string descr, double amt, int flag, int pEmpId, double vatamt, double grossamt, string doc, int vatNil, 
                                     int vCategoryId, int vRechargeTo, DateTime vExpDate, int vExpFuelReqMAstId, int vUploadDocFlag, int vType,int vCreditCardId)
        {
            SqlConnection sqlConn = new SqlConnection();

            try
            {
                //Clear Any Errors
                ClearErrors();

                DataTable ltCredCard = new DataTable();

                // The result holds only Id and Access, taken from whatever rows
                // sp_AddCreditCardMast returns; both are int columns, so non-numeric values throw.
                ltCredCard.Columns.Add("Id", typeof(int));
                ltCredCard.Columns.Add("Access", typeof(int));


                string cmdText = "sp_AddCreditCardMast";

                sqlConn = ocSql.OpenDatabaseConnection();


                // Every index from 0 to 15 is filled below; adding a parameter means growing this
                // size as well.
                SqlParameter[] htIn = new SqlParameter[16];

                htIn[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                htIn[0].Value = vUserId;



                htIn[1] = new SqlParameter("@Desc", SqlDbType.NVarChar);
                htIn[1].Value = descr;

                // The double amount is sent as decimal(18,2); precision and scale are set the same
                // way on the VAT and gross amount parameters.
                htIn[2] = new SqlParameter("@Amt", SqlDbType.Decimal);
                htIn[2].Precision = 18;
                htIn[2].Scale = 2;
                htIn[2].Value = amt;

                // Sent as Int here, while UpdateCreditCardDetails sends the same name as TinyInt.
                htIn[3] = new SqlParameter("@Flag", SqlDbType.Int);
                htIn[3].Value = flag;

                htIn[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[4].Value = pEmpId;


                htIn[5] = new SqlParameter("@vat", SqlDbType.Decimal);
                htIn[5].Precision = 18;
                htIn[5].Scale = 2;
                htIn[5].Value = vatamt;

                htIn[6] = new SqlParameter("@GrossAmt", SqlDbType.Decimal);
                htIn[6].Precision = 18;
                htIn[6].Scale = 2;
                htIn[6].Value = grossamt;

                htIn[7] = new SqlParameter("@Doc", SqlDbType.NVarChar);
                htIn[7].Value = doc;

                htIn[8] = new SqlParameter("@vatNil", SqlDbType.Int);
                htIn[8].Value = vatNil;

                htIn[9] = new SqlParameter("@CategoryId", SqlDbType.BigInt);
                htIn[9].Value = vCategoryId;

                htIn[10] = new SqlParameter("@ReChargeTo", SqlDbType.Int);
                htIn[10].Value = vRechargeTo;

                htIn[11] = new SqlParameter("@Date", SqlDbType.DateTime);
                // Unlike the search method, the time is kept to the second in 24-hour form: 15
                // June 2013 3:05:09 PM is sent as 2013-06-15 15:05:09, and milliseconds are
                // dropped.
                htIn[11].Value = vExpDate.ToString("yyyy-MM-dd HH:mm:ss");


                htIn[12] = new SqlParameter("@ExpFuelReqMAstId", SqlDbType.BigInt);
                htIn[12].Value = vExpFuelReqMAstId;

                htIn[13] = new SqlParameter("@UploadDocFlag", SqlDbType.Int);
                htIn[13].Value = vUploadDocFlag;

                htIn[14] = new SqlParameter("@Type", SqlDbType.Int);
                htIn[14].Value = vType;

                // This last slot differs from UpdateCreditCardDetails, which sends
                // @NewExpFuelReqId in the same position.
                htIn[15] = new SqlParameter("@CredCardId", SqlDbType.BigInt);
                htIn[15].Value = vCreditCardId;



                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);

                while (dr.Read())
                {
                    // The procedure's column is read as lower-case id and stored under Id; more
                    // than one returned row gives more than one table row.
                    ltCredCard.Rows.Add(dr["id"], dr["Access"]);
                }

                //Closing the reader
                dr.Close();
                // An empty table means the procedure returned no result rows.
                return ltCredCard;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddCreditCard :" + ex.Message;
                // Null signals failure; the caller cannot tell from this alone whether the insert
                // ran before the exception.
                return null;
            }
            finally
            {
                //Closing the database connection
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        /*Method name : GetCreditCardData
        * CratedOn : 12/12/12
        * */

        public DataTable GetCreditCardData(int vExpId)
        {
            SqlConnection sqlConn = new SqlConnection();


            try
            {
                //Clear Any Errors
                ClearErrors();

                DataTable ltCredCardData = new DataTable();
                // Twenty-one untyped columns; the Rows.Add call below fills them by position, so
                // both lists must change together.
                ltCredCardData.Columns.Add("Id");
                ltCredCardData.Columns.Add("Date");
                ltCredCardData.Columns.Add("Amount");
                ltCredCardData.Columns.Add("Category_Id");
                ltCredCardData.Columns.Add("Category");
                ltCredCardData.Columns.Add("Description");
                ltCredCardData.Columns.Add("Vat");
                ltCredCardData.Columns.Add("Gross_amt");
                ltCredCardData.Columns.Add("Vat_Nil");
                ltCredCardData.Columns.Add("ReCharge_To");
                ltCredCardData.Columns.Add("UploadDocFlag");
                ltCredCardData.Columns.Add("EmpId");
                ltCredCardData.Columns.Add("EmpName");
                ltCredCardData.Columns.Add("FileName");
                ltCredCardData.Columns.Add("CreatedBy");
                ltCredCardData.Columns.Add("CreatedByEmpCode");
                ltCredCardData.Columns.Add("CreatedByEmpName");
                ltCredCardData.Columns.Add("CreatedOn");
                ltCredCardData.Columns.Add("Notes");
                ltCredCardData.Columns.Add("BranchName");
                ltCredCardData.Columns.Add("EpxFuelReqMastId");



                string cmdText = "sp_GetCreditCardData";

                SqlParameter[] htIn = new SqlParameter[1];
                sqlConn = ocSql.OpenDatabaseConnection();

                htIn[0] = new SqlParameter("@ExpFuelReqMastId", SqlDbType.BigInt);
                // The id passed in is sent as @ExpFuelReqMastId.
                htIn[0].Value = vExpId;

                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);


                while (dr.Read())
                {
                    // Two people come from one row: AFirstName and ALastName fill EmpName, while
                    // FirstName, LastName and Emp_Code fill the CreatedBy columns. In dd/MM/yyyy
                    // the slash is the current culture's date separator, so under a culture using
                    // dots the text reads 14.05.2013. CreatedOn uses literal hyphens and keeps the
                    // time, as in 14-05-2013 09:30:00. DocName is stored as FileName.
                    ltCredCardData.Rows.Add(dr["id"], Convert.ToDateTime(dr["Date"]).ToString("dd/MM/yyyy"), dr["Amount"], dr["CategoryId"], dr["Category"], dr["Description"], dr["VAt"],
                                         dr["gross_amt"], dr["vat_nil"], dr["ReCharge_To"], dr["UploadDocFlag"], dr["EmpId"], dr["AFirstName"] + " " + dr["ALastName"], dr["DocName"],
                                         dr["CreatedBy"], dr["Emp_Code"], dr["FirstName"] + " " + dr["LastName"], Convert.ToDateTime(dr["CreatedOn"]).ToString("dd-MM-yyyy HH:mm:ss"),
                                         dr["Notes"], dr["BranchName"], dr["EpxFuelReqMastId"]);
                }

                //Closing the reader
                dr.Close();
                // An empty table means no rows matched this id.
                return ltCredCardData;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCreditCardData :" + ex.Message;
                return null;
            }
            finally
            {
                //Closing the database connection
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        /*Method name : GetCreditCardAmtById
        * CratedOn : 14-06-13
        * */

        public DataTable GetCreditCardAmtById(int vExpId)
        {
            // Starts as null, so the finally block can run even if opening fails.
            SqlConnection sqlConn = null;



            try
            {
                //Clear Any Errors
                ClearErrors();

                DataTable ltCreditCar = new DataTable();
                // The procedure's Amount is stored as CreditCardAmt; both columns are untyped and
                // Date is not reformatted here, unlike in the other query methods.
                ltCreditCar.Columns.Add("CreditCardAmt");
                ltCreditCar.Columns.Add("Date");

                string cmdText = "spGetCreditCardAmtById";
                sqlConn = ocSql.OpenDatabaseConnection();

                SqlParameter[] htIn = new SqlParameter[1];
                htIn[0] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                htIn[0].Value = vExpId;

                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);

                while (dr.Read())
                {
                    ltCreditCar.Rows.Add(dr["Amount"], dr["Date"]);
                }

                //Closing the reader
                dr.Close();
                // An empty table means no rows matched this id.
                return ltCreditCar;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCreditCardAmtById :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        /*Method name : UpdateCreditCardDetails
        * CratedOn : 15-06-13
        * */

        public bool UpdateCreditCardDetails(int vUserId, string descr, double amt, int flag, int pEmpId, double vatamt, double grossamt, string doc, int vatNil,
                                     int vCategoryId, int vRechargeTo, DateTime vExpDate, int vExpFuelReqMAstId, int vUploadDocFlag, int vType,int vNewvExpFuelReqId)
        {
            try
            {
                ClearErrors();

                string cmdText = "spUpdateCreditCardDetails";

                // Same parameter order as AddCreditCard except the last slot and two TinyInt
                // types; nothing is read back, so success is only the absence of an exception.
                SqlParameter[] htIn = new SqlParameter[16];

                htIn[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
                htIn[0].Value = vUserId;

                htIn[1] = new SqlParameter("@Desc", SqlDbType.NVarChar);
                htIn[1].Value = descr;

                htIn[2] = new SqlParameter("@Amt", SqlDbType.Decimal);
                htIn[2].Precision = 18;
                htIn[2].Scale = 2;
                htIn[2].Value = amt;

                // TinyInt holds 0 to 255, so a flag outside that range cannot be sent and the
                // method returns false; the same holds for vatNil below.
                htIn[3] = new SqlParameter("@Flag", SqlDbType.TinyInt);
                htIn[3].Value = flag;

                htIn[4] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[4].Value = pEmpId;

                htIn[5] = new SqlParameter("@vat", SqlDbType.Decimal);
                htIn[5].Precision = 18;
                htIn[5].Scale = 2;
                htIn[5].Value = vatamt;

                htIn[6] = new SqlParameter("@GrossAmt", SqlDbType.Decimal);
                htIn[6].Precision = 18;
                htIn[6].Scale = 2;
                htIn[6].Value = grossamt;

                htIn[7] = new SqlParameter("@Doc", SqlDbType.NVarChar);
                htIn[7].Value = doc;

                htIn[8] = new SqlParameter("@vatNil", SqlDbType.TinyInt);
                htIn[8].Value = vatNil;

                htIn[9] = new SqlParameter("@CategoryId", SqlDbType.BigInt);
                htIn[9].Value = vCategoryId;

                htIn[10] = new SqlParameter("@ReChargeTo", SqlDbType.Int);
                htIn[10].Value = vRechargeTo;

                htIn[11] = new SqlParameter("@Date", SqlDbType.DateTime);
                // Kept to the second in 24-hour form, as in AddCreditCard.
                htIn[11].Value = vExpDate.ToString("yyyy-MM-dd HH:mm:ss");

                htIn[12] = new SqlParameter("@ExpFuelReqMAstId", SqlDbType.BigInt);
                htIn[12].Value = vExpFuelReqMAstId;

                htIn[13] = new SqlParameter("@UploadDocFlag", SqlDbType.Int);
                htIn[13].Value = vUploadDocFlag;

                htIn[14] = new SqlParameter("@Type", SqlDbType.Int);
                htIn[14].Value = vType;

                htIn[15] = new SqlParameter("@NewExpFuelReqId", SqlDbType.BigInt);
                htIn[15].Value = vNewvExpFuelReqId;



                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, htIn);

                // True only means the procedure ran without raising an exception.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateCreditCardDetails :" + ex.Message;
                return false;
            }
        }

        /* Method Name : StoreCreditCardActionLog
                * CreatedOn : 02-01-12 (dd-mm-yy)
                */
        public bool StoreCreditCardActionLog(int vUserId, int flag, int vExpFuelReqMAstId)
        {
            try
            {
                //Clear Any Errors
                ClearErrors();

                string cmdText = "spStoreCreditCardActionLog";

                SqlParameter[] htIn = new SqlParameter[3];

                // The order differs from the signature: the request id is sent first, flag goes as
                // @ApprAccess and the user id as @UpdatedBy.
                htIn[0] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                htIn[0].Value = vExpFuelReqMAstId;

                htIn[1] = new SqlParameter("@ApprAccess", SqlDbType.Int);
                htIn[1].Value = flag;

                htIn[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                htIn[2].Value = vUserId;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, htIn);

                // True only means the procedure ran without raising an exception.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreCreditCardActionLog :" + ex.Message;
                return false;
            }

        }
    }
}
