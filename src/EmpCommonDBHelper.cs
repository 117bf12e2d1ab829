using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace BeldeRix
{
    /// <summary>
    /// Runs the employee lookups through stored procedures. Like the other helpers, it reports
    /// failure through ErrorFlag and ErrorLog and returns null instead of throwing.
    /// </summary>
    public class EmpCommonDBHelper
    {
        //Defining Connection String as Global varibale
        ClsSQLHelper ocSql;
        private int cAccountId = 0;

        //Deffining class level variable to store the error occured while implementing the method of class
        private bool cErrorFlag;
        private string cErrorLog;


        //Method to clear the errors occured in the class
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        //Property to Hold Short Description of the error
        public bool ErrorFlag
        {
            get
            { return cErrorFlag; }
            set
            { cErrorFlag = value; }
        }

        //Property to Hold the complete error log description 
        public string ErrorLog
        {
            get
            { return cErrorLog; }
            set
            { cErrorLog = value; }
        }

        public EmpCommonDBHelper(int AccountId)
        {
            cAccountId = AccountId;
            ocSql = new ClsSQLHelper(AccountId);
        }
        
        /* Method Name : GetEmpDetails
* Description :to get the Employee Details
* Parameter In : EmpId     Type : int

* Parameter Out : DataTable

* Creation Date : 8 May 2012
*/
        public DataTable GetEmpDetails(int vEmpId)
        {
            //Creating DataTable for EmployeeDetails
            DataTable ltEmp = new DataTable();
            SqlConnection sqlConn = new SqlConnection();

            try
            {
                //Clear Any Errors
                ClearErrors();

                //Addind columns to datatable
                ltEmp.Columns.Add("EmpId");
                ltEmp.Columns.Add("EmpCode");
                ltEmp.Columns.Add("EmpName");
                ltEmp.Columns.Add("BranchId");
                ltEmp.Columns.Add("BranchCode");
                ltEmp.Columns.Add("BranchName");
                ltEmp.Columns.Add("DeptId");
                ltEmp.Columns.Add("DeptName");
                ltEmp.Columns.Add("DesId");
                ltEmp.Columns.Add("DesName");
                ltEmp.Columns.Add("DOJ");
                ltEmp.Columns.Add("EmpImg");
                ltEmp.Columns.Add("EmpStatus");
                ltEmp.Columns.Add("DOL");
                ltEmp.Columns.Add("EOLDate");

                string cmdText = "spGetEmpDetails";

                //Creating Parameters for spGetEmpDetails
                SqlParameter[] htIn = new SqlParameter[1];
                htIn[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                htIn[0].Value = vEmpId;
                sqlConn = ocSql.OpenDatabaseConnection();

                //Executing Stored procedure by passing parameter array "htIn" as input parameter
                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);

                //Adding Data into Datatable 
                while (dr.Read())
                {
                    // DOJ, DOL and EOLDate are all formatted as "dd-MM-yyyy". If any of them is
                    // DBNull, Convert.ToDateTime throws, so an employee with an empty date makes
                    // the whole call return null. EmpName joins the first and last name with a
                    // space.
                    ltEmp.Rows.Add(dr["Id"], dr["Emp_Code"], dr["FirstName"] + " " + dr["LastName"], dr["Branch_Id"], dr["Branch_Code"], dr["Branch_Name"],
                                    dr["Dept_Id"], dr["Department"], dr["Designation_Id"], dr["RoleName"], Convert.ToDateTime(dr["DOJ"]).ToString("dd-MM-yyyy"),
                                    dr["ImageName"], dr["EmpStatus"], Convert.ToDateTime(dr["DOL"]).ToString("dd-MM-yyyy"), Convert.ToDateTime(dr["EOLDate"]).ToString("dd-MM-yyyy"));
                }
                //Closing the datareader
                dr.Close();
                return ltEmp;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpDetails# " + ex.Message;
                return null;
            }
            finally
            {
                //Closing the database connection
                ocSql.CloseDatabaseConncetion(sqlConn);
            }

        }
        /* Method Name :  GetOldEmpCodeFromEmpDeActiveChangeLog
       * Description :to get the previous employee code
       * Parameter In : EmpId     Type : int
 
       * Parameter Out : string
 
       * Creation Date : 24 April 2012
       */
        public string GetOldEmpCodeFromEmpDeActiveChangeLog(int vEmpId)
        {
            //Creating connection
            SqlConnection sqlConn = new SqlConnection();

            //Declaring Variables
            string vOldEmpCode;

            try
            {
                //Clear Any Errors
                ClearErrors();

                // This is set before the query, so an employee with no rows in the change log gets
                // an empty string back, not null.
                vOldEmpCode = string.Empty;

                string cmdText = "spGetOldEmpCodeFromEmpCodeChangeLog";

                //Creating Parameters for spGetOldEmpCodeFromEmpCodeChangeLog
                SqlParameter[] htIn = new SqlParameter[1];
                htIn[0] = new SqlParameter("@vEmpId", SqlDbType.BigInt);
                htIn[0].Value = vEmpId;

                sqlConn = ocSql.OpenDatabaseConnection();

                //Executing Stored procedure by passing parameter array "htIn" as input parameter
                SqlDataReader dr = ocSql.ExecuteReader(sqlConn, CommandType.StoredProcedure, cmdText, htIn);

                //Reading the old employee code
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {


                        // When several rows come back, only the last row's value is kept. A DBNull
                        // value becomes an empty string.
                        vOldEmpCode = Convert.ToString(dr["Old_Emp_Code"]);
                    }

                }
                //Closing the datareader
                dr.Close();
                return vOldEmpCode;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "db_GetEmpOldEmpCode# " + ex.Message;

                // Returning null, rather than the empty string used for "not found", lets callers
                // tell a failure from a missing code.
                return null;
            }
            finally
            {
                //Closing the database connection
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }
        
    }
}
