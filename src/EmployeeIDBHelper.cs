/*
 * Reads a user's permissions for a named tab through spGetTabAccessDetails and returns them as a
 * DataTable with five int columns, one row per result row. Errors are cleared at the start; an
 * exception sets the flag and log and yields null, and the connection is closed in finally either
 * way.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Common;
using Core;


namespace BeldeRix
{
    /// <summary>
    /// Internal, so it is visible only inside this assembly; EmployeeExpence creates and holds one
    /// instance.
    /// </summary>
    internal class EmployeeIDBHelper
    {
        ClsSQLHelper ocSql = null;
        clsComman ocCommon = null;
        private int cAccountId;
        private bool cErrorFlag;
        private string cErrorLog;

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

        private CommonXMLS.CommonXML objCommonXml = null; 

        public EmployeeIDBHelper(int AccountId)
        {
            this.cAccountId = AccountId;
            ocSql = new ClsSQLHelper(AccountId);
            ocCommon = new clsComman(AccountId);
            objCommonXml = new CommonXMLS.CommonXML(AccountId);
        }

        /// <summary>
        /// The columns are typed int, so reader values are converted when they are passed to
        /// Rows.Add; a value that cannot become an int throws, and the method returns null.
        /// </summary>
        public DataTable GetTabAccessDetails(string pTab, int pUserId)
        {
            DataTable dtTabAccess = new DataTable();
            SqlConnection ocConn = null;
            try
            {
                ClearErrors();

                dtTabAccess.Columns.Add("Access").DataType = typeof(int);
                dtTabAccess.Columns.Add("IsAdd").DataType = typeof(int);
                dtTabAccess.Columns.Add("IsEdit").DataType = typeof(int);
                dtTabAccess.Columns.Add("IsDelete").DataType = typeof(int);
                dtTabAccess.Columns.Add("IsView").DataType = typeof(int);                

                string lsSqlSp = "spGetTabAccessDetails";
                SqlParameter[] Sprm = new SqlParameter[2];
                // The tab name is sent as VarChar with no size set; the user id is sent as BigInt.
                Sprm[0] = new SqlParameter("@TabName", SqlDbType.VarChar);
                Sprm[0].Value = pTab;
                Sprm[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
                Sprm[1].Value = pUserId;

                ocConn = ocSql.OpenDatabaseConnection();


                SqlDataReader jrTrans = ocSql.ExecuteReader(ocConn, CommandType.StoredProcedure, lsSqlSp, Sprm);
                while (jrTrans.Read())
                {
                    // Reader fields Access, cadd, edit, cdelete and cview fill the table by
                    // position, in that order.
                    dtTabAccess.Rows.Add(new object[] {                    
                                                     jrTrans["Access"],
                                                     jrTrans["cadd"],
                                                     jrTrans["edit"],
                                                     jrTrans["cdelete"],
                                                     jrTrans["cview"]
                                                    });
                }
                jrTrans.Close();
                
                // Zero rows give an empty table, not null; EmployeeExpence then keeps its earlier
                // permission values.
                return dtTabAccess;
            }

            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "db_GetEmployeeDOL# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(ocConn);
            }
        }
       
    }
}
