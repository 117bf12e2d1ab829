/*
 * Stores and lists per-employee expense category rates through stored procedures, using a
 * ClsSQLHelper built for one account id. Both data methods reset the shared error state first and,
 * on any exception, set ErrorFlag and ErrorLog and return false or null. The insert passes a
 * connection string to ExecuteNonQuery, while the listing opens a connection, copies reader rows
 * into a DataTable and closes the connection in finally.
 */
using System.Data;
using System;
using System.Data.SqlClient;
using Core;


namespace BeldeRix
{
    public class EmpExpDataHelper
    {
        //Deffining Connection String as Global Variable
        ClsSQLHelper ocSql;
        //Deffining class level variable to store the error occured while implementing the method of class
        private int cAccountId = 0;
        private bool cErrorFlag;
        private string cErrorLog;
        private int cLocaleId;

        #region Public Properties
        public int LocaleId
        {
            get { return cLocaleId; }
            set { cLocaleId = value; }
        }
        #endregion


        //Method to clear the errors occured in the class
        public void ClearErrors()
        {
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


        //Constructor of the class that will initialize the SQL helper
        public EmpExpDataHelper(int AccountId)
        {
            cAccountId = AccountId;
            ocSql = new ClsSQLHelper(AccountId);
        }

        /*Method name : StoreEmpExpCat
    * CreatedOn : 27-05-13
    * Description : This Method is used to insert employee wise expense category and rate
    */
        public bool StoreEmpExpCat(int vEmpId, int vExpCatId, double vExpRate, DateTime vFromDate, DateTime vToDate, int vCreatedBy)
        {
            try
            {
                //Clear Any Errors
                ClearErrors();

                string cmdText = "spStoreEmpExpCat";

                SqlParameter[] htIn = new SqlParameter[7];

                htIn[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[0].Value = vEmpId;

                htIn[1] = new SqlParameter("@ExpCatId", SqlDbType.BigInt);
                htIn[1].Value = vExpCatId;

                htIn[2] = new SqlParameter("@ExpRate", SqlDbType.Decimal);
                htIn[2].Precision = 18;
                htIn[2].Scale = 2;
                htIn[2].Value = vExpRate;

                htIn[3] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Both range bounds are sent as date-only text, so any time of day is dropped: 1
                // June 2013 17:00 is sent as 1 June 2013 00:00.
                htIn[3].Value = vFromDate.ToString("yyyy-MM-dd");

                htIn[4] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                htIn[4].Value = vToDate.ToString("yyyy-MM-dd");

                htIn[5] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                htIn[5].Value = vCreatedBy;

                htIn[6] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // CreatedOn comes from this machine's local clock at call time, to the second, not
                // from the database server's clock.
                htIn[6].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cmdText, htIn);

                // True only means no exception was raised.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEmpExpCat :" + ex.Message;
                return false;
            }
        }

        //Method To GetEmployeeExpense

        public DataTable GetEmployeeExpense(int vEmpId)
        {
            // Starts as null, so the finally block can run even if opening fails.
            SqlConnection sqlConn = null;



            try
            {
                //Clear Any Errors
                ClearErrors();

                DataTable ltGetEmployeeExpense = new DataTable();

                ltGetEmployeeExpense.Columns.Add("EmpExpId");
                ltGetEmployeeExpense.Columns.Add("EmpId");
                ltGetEmployeeExpense.Columns.Add("ExpCatId");
                ltGetEmployeeExpense.Columns.Add("ExpCatName");
                ltGetEmployeeExpense.Columns.Add("ExpRate");
                ltGetEmployeeExpense.Columns.Add("FromDate");
                ltGetEmployeeExpense.Columns.Add("ToDate");


                string cmdText = "spGetEmployeeExpense";

                SqlParameter[] htIn = new SqlParameter[1];
                htIn[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[0].Value = vEmpId;

                sqlConn = ocSql.OpenDatabaseConnection();

                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);


                while (dr.Read())
                {
                    // Name is stored as ExpCatName. Both dates become dd/MM/yyyy text, where the
                    // slash is the current culture's date separator; a DBNull FromDate or ToDate
                    // makes Convert.ToDateTime throw, so the whole call returns null.
                    ltGetEmployeeExpense.Rows.Add(dr["Id"], dr["Emp_Id"], dr["ExpCat_Id"], dr["Name"], dr["Exp_Rate"],
                                               Convert.ToDateTime(dr["FromDate"]).ToString("dd/MM/yyyy"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("dd/MM/yyyy"));
                }


                //Closing the reader
                dr.Close();
                // An employee with no rows gets an empty table, not null.
                return ltGetEmployeeExpense;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmployeeExpense :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

    }


}
