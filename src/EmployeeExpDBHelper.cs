/*
 * Reads and writes an employee's expense and fuel records for one account through stored
 * procedures, using a ClsSQLHelper built from the account id. Read methods open a connection, pass
 * the employee id as a BigInt parameter, copy the reader rows into a new DataTable with renamed
 * columns, and close the connection in finally. Write methods instead pass the connection string
 * to ExecuteNonQuery. Each public method first clears the shared error flag and log; on an
 * exception it sets the flag, stores a message with a method tag and returns null or false, so
 * callers test the return value and then read ErrorLog.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Core;


namespace BeldeRix
{
    /// <summary>
    /// One helper and one error state per instance, so the error properties describe only the
    /// latest call; a caller must read ErrorLog before making another call, because that call
    /// clears it.
    /// </summary>
    public class EmployeeExpDBHelper
    {

        /// <summary>
        /// Created once in the constructor and shared by every method; all connections and commands
        /// here go through it.
        /// </summary>
        ClsSQLHelper ocSql = null;
        private int cAccountId;
        /// <summary>
        /// Set only in catch blocks and reset by ClearErrors at the start of each public method.
        /// </summary>
        private bool cErrorFlag;
        private string cErrorLog;

        /// <summary>
        /// Resets both error fields; each public method calls it first, so an error from an earlier
        /// call never survives a later successful one.
        /// </summary>
        public void ClearErrors()
        {
            this.cErrorFlag = false;
            this.cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return this.cErrorFlag; }
            set { this.cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return this.cErrorLog; }
            set { this.cErrorLog = value; }
        }

        public EmployeeExpDBHelper(int AccountId)
        {
            cAccountId = AccountId;
            ocSql = new ClsSQLHelper(AccountId);
        }

        /// <summary>
        /// Returns every row spGetEmpExpense yields for the employee. ExpId is typed int and the
        /// other columns keep the DataTable default type of string. An employee with no rows gives
        /// an empty table, not null.
        /// </summary>
        public DataTable GetEmpExpense(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();
                DataTable dtExpType = new DataTable();
                // Column order matters: Rows.Add below fills the columns by position, and
                // GetEmpExpenseXML reads ExpAmt by index 3.
                dtExpType.Columns.Add("EmpExpId");
                dtExpType.Columns.Add("EmpId");
                dtExpType.Columns.Add("ExpId",typeof(int));
                dtExpType.Columns.Add("ExpAmt");
                
                string lsSqlSp = "spGetEmpExpense";
                // Opened inside try so that the finally block still runs if opening fails; in that
                // case ocConn is still null when it is passed to CloseDatabaseConncetion.
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];

                // Declared BigInt although vEmpId is an int; any int value fits a BigInt.
                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                while (jrTrans.Read())
                {
                    // Reader fields Id, Emp_Id, Exp_Id and Exp_Amt map by position to EmpExpId,
                    // EmpId, ExpId and ExpAmt. A missing field throws and lands in the catch
                    // block.
                    dtExpType.Rows.Add(new object[] {
                                                    jrTrans["Id"],
                                                    jrTrans["Emp_Id"],
                                                    jrTrans["Exp_Id"],
                                                    jrTrans["Exp_Amt"]
                                                    });
                }
                // Closes the reader while the connection is still open; the finally block closes
                // the connection after the return value has been set.
                jrTrans.Close();
                return dtExpType;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The tag shows the caller which call failed; for example, the log reads
                // 'DB_GetEmpExpense :' followed by the exception text.
                cErrorLog = "DB_GetEmpExpense :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }

        /// <summary>
        /// Same flow as GetEmpExpense, plus an ExpName column taken from the reader's Name field,
        /// which gives five columns filled by position.
        /// </summary>
        public DataTable GetEmpExpDetails(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();
                DataTable dtExpType = new DataTable();
                dtExpType.Columns.Add("EmpExpId");
                dtExpType.Columns.Add("EmpId");
                dtExpType.Columns.Add("ExpId", typeof(int));
                dtExpType.Columns.Add("ExpName");
                dtExpType.Columns.Add("ExpAmt");

                string lsSqlSp = "spGetEmpExpDetails";
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];
                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                while (jrTrans.Read())
                {
                    dtExpType.Rows.Add(new object[] {
                                                    jrTrans["Id"],
                                                    jrTrans["Emp_Id"],
                                                    jrTrans["Exp_Id"],
                                                    jrTrans["Name"],
                                                    jrTrans["Exp_Amt"]
                                                    });
                }
                jrTrans.Close();
                return dtExpType;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpExpDetails :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }

        /// <summary>
        /// Returns the two columns ExpId and ExpName from spGetExpCatNoEmpId for the employee.
        /// GetEmpExpenseXML lists these rows with an amount of 0.
        /// </summary>
        public DataTable GetExpCatNoEmpId(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();
                DataTable dtExpType = new DataTable();               
                dtExpType.Columns.Add("ExpId",typeof(int));
                dtExpType.Columns.Add("ExpName");

                string lsSqlSp = "spGetExpCatNoEmpId";
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];
                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                while (jrTrans.Read())
                {
                    dtExpType.Rows.Add(new object[] {
                                                    jrTrans["Id"],                                                  
                                                    jrTrans["Name"]
                                                    });
                }
                jrTrans.Close();
                return dtExpType;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpCatNoJrId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }

        /// <summary>
        /// Returns one untyped FuelAmt column per row from spGetEmpFuel. Zero rows give an empty
        /// table, which GetEmpExpenseXML turns into a single Fuel element of 0.
        /// </summary>
        public DataTable GetEmpFuel(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();
                DataTable dtFuel = new DataTable();
                dtFuel.Columns.Add("FuelAmt");
           
                string lsSqlSp = "spGetEmpFuel";
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];

                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;
                              

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                while (jrTrans.Read())
                {
                    dtFuel.Rows.Add(new object[] {
                                                    jrTrans["Fuel_Amt"]
                                                    });
                }
                jrTrans.Close();
                return dtFuel;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpFuel :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }

        /// <summary>
        /// Sends the fuel amount, the creator id and the current time to spStoreEmpFuel. Returns
        /// true once ExecuteNonQuery returns without throwing, whatever the number of rows
        /// affected.
        /// </summary>
        public bool StoreEmpFuel(int vEmpId, double vFuelAmt, int pCreatedBy)
        {
            try
            {
                ClearErrors();
                string lsSqlSp = "spStoreEmpFuel";
                SqlParameter[] Sprm = new SqlParameter[4];

                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                // Declared as decimal with precision 18 and scale 2, that is, up to 16 digits
                // before the point and 2 after; the double value is handed over as it is.
                Sprm[1] = new SqlParameter("@FuelAmt", SqlDbType.Decimal);
                Sprm[1].Precision = 18;
                Sprm[1].Scale = 2;
                Sprm[1].Value = vFuelAmt;

                Sprm[2] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                Sprm[2].Value = pCreatedBy;

                Sprm[3] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // The current local time is sent as text in yyyy-MM-dd HH:mm:ss form, so fractions
                // of a second are dropped before the value reaches the database.
                Sprm[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                  // Uses the connection string instead of an opened connection, so this method
                  // holds no connection and needs no finally block.
                  ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, lsSqlSp, Sprm);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEmpFuel :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true when spCheckEmpExpWOZero yields at least one row; only HasRows is tested
        /// and no row is read. False means either no rows or a failure, so callers check ErrorFlag
        /// to tell the two apart.
        /// </summary>
        public bool CheckEmpExpWOZero(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();

                string lsSqlSp = "spCheckEmpExpWOZero";
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];
                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                if (jrTrans.HasRows)
                {
                    jrTrans.Close();
                    return true;
                }
                jrTrans.Close();
                return false;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckEmpExpWOZero :" + ex.Message;
                return false;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }

        /// <summary>
        /// Runs spEmpExpInValid for the employee with the acting user and the current time.
        /// SetEmpExpenseFuelAddUpdate calls it only after one of the check methods has returned
        /// true.
        /// </summary>
        public bool UpdateEmpExpInValid(int vEmpId, int pCreatedBy)
        {
            try
            {
                ClearErrors();
                string lsSqlSp = "spEmpExpInValid";
                SqlParameter[] Sprm = new SqlParameter[3];

                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                Sprm[1] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                Sprm[1].Value = pCreatedBy;

                Sprm[2] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                Sprm[2].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, lsSqlSp, Sprm);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateEmpExpInValid :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same row-existence test as CheckEmpExpWOZero, run against spCheckEmpExpWithZero. As
        /// there, a false result needs an ErrorFlag check to separate no rows from a failure.
        /// </summary>
        public bool CheckEmpExpWithZero(int vEmpId)
        {
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();

                string lsSqlSp = "spCheckEmpExpWithZero";
                ocConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] Sprm = new SqlParameter[1];
                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                if (jrTrans.HasRows)
                {
                    jrTrans.Close();
                    return true;
                }
                jrTrans.Close();
                return false;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_CheckJrExpWithZero :" + ex.Message;
                return false;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }

        }

        /// <summary>
        /// Stores one amount for one expense category of the employee. It is called once per item
        /// of the incoming Expense array, and each call is its own ExecuteNonQuery.
        /// </summary>
        public bool StoreEmpExpense(int vEmpId,int vExpId,double vEmpAmt, int pUserId)
        {
            try
            {
                ClearErrors();
                string lsSqlSp = "spStoreEmpExpense";
                SqlParameter[] Sprm = new SqlParameter[5];

                Sprm[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Sprm[0].Value = vEmpId;

                Sprm[1] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                Sprm[1].Value = vExpId;

                // Same decimal(18,2) declaration as the fuel amount in StoreEmpFuel.
                Sprm[2] = new SqlParameter("@ExpAmt", SqlDbType.Decimal);
                Sprm[2].Precision = 18;
                Sprm[2].Scale = 2;
                Sprm[2].Value = vEmpAmt;

                Sprm[3] = new SqlParameter("@CreatedBy", SqlDbType.BigInt);
                Sprm[3].Value = pUserId;

                Sprm[4] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                Sprm[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, lsSqlSp, Sprm);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreEmpExpense :" + ex.Message;
                return false;
            }
        }
    }
}
