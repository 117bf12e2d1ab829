/*
 * Reads and writes expense and fuel categories, vehicle types, employee expense and fuel requests,
 * approved amounts and employee lookups through stored procedures, turning reader rows into
 * DataTables for the callers. Every public method begins with ClearErrors and, on any exception,
 * sets the shared cErrorFlag and cErrorLog fields instead of throwing. On failure, reads return
 * null, writes return false and the amount lookup returns 0, so callers must check the return
 * value or cErrorFlag. Reader methods open a connection through ocSql, read rows into a table
 * whose columns they define up front, and release the connection in a finally block. Write methods
 * pass ocSql.connString() to ExecuteNonQuery rather than opening a connection here.
 */
using System;
using System.Web;
using System.Data;

using System.Data.SqlClient;
using Core;
using Common;

namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        /// <summary>
        /// Returns one page of expense categories as a table of ten columns. vMode picks the
        /// procedure: "First" lists by plimit, pPageNo and catType, while "SFirst" also filters by
        /// vSearchString. Returns null if anything throws, with the message in cErrorLog.
        /// </summary>
        public DataTable GetExpCategory(int plimit, int pPageNo, String vMode,String vSearchString, int catType)
        {
            // If anything throws before OpenDatabaseConnection, the finally block passes this
            // unopened object to CloseDatabaseConncetion.
            SqlConnection cn = new SqlConnection();
            try
            {
                ClearErrors();
                // Columns without a type hold strings. CreatedOn and UpdatedOn are DateTime, so
                // the formatted text added below is converted back into dates when each row is
                // added.
                DataTable vCategoryTable = new DataTable();
                vCategoryTable.Columns.Add("CateId");
                vCategoryTable.Columns.Add("CateName");
                vCategoryTable.Columns.Add("GLId");
                vCategoryTable.Columns.Add("GLCode");
                vCategoryTable.Columns.Add("PaymentId");
                vCategoryTable.Columns.Add("PaymentName");
                vCategoryTable.Columns.Add("CreatedBy");
                vCategoryTable.Columns.Add("CreatedOn", typeof(DateTime));
                vCategoryTable.Columns.Add("UpdatedBy");
                vCategoryTable.Columns.Add("UpdatedOn", typeof(DateTime));

                String cStoreProc = String.Empty;
                SqlParameter[] cParam = null;
                // Any vMode other than "First" or "SFirst" leaves cStoreProc empty and cParam
                // null, and that pair is still handed to ExecuteReader.
                switch (vMode)
                {
                    case "First":
                        {
                            cStoreProc = "spGetExpCategory";
                            cParam = new SqlParameter[3];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;
                            // TinyInt holds 0 to 255, so catType must fall in that range to be
                            // sent.
                            cParam[2] = new SqlParameter("@catType", SqlDbType.TinyInt); cParam[2].Value = catType;
                        }
                        break;
                    case "SFirst":
                        {
                            cStoreProc = "spGetSearchExpCategory";
                            cParam = new SqlParameter[4];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;
                            // With a size of 50, only the first 50 characters of the search string
                            // are sent to the procedure.
                            cParam[2] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50); cParam[2].Value = vSearchString;
                            cParam[3] = new SqlParameter("@catType", SqlDbType.TinyInt); cParam[3].Value = catType;

                        }
                        break;
                }
                // The connection opens only after the mode has chosen the procedure and
                // parameters, so a failure while building them opens nothing.
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    String lUpFirstName = string.Empty;
                    // The updater's names may be NULL for a category that was never edited. Each
                    // NULL part becomes an empty string, so a row with no updater gets a single
                    // space as UpdatedBy.
                    if (!DBNull.Value.Equals(dr["UpFirstName"]))
                    {
                        lUpFirstName = Convert.ToString(dr["UpFirstName"]);
                    }
                    String lUpLastName = string.Empty;
                    if (!DBNull.Value.Equals(dr["UpLastName"]))
                    {
                        lUpLastName = Convert.ToString(dr["UpLastName"]);
                    }
                    // 1900-01-01 00:00 stands in for a NULL UpdatedOn, because the typed UpdatedOn
                    // column below receives this value in place of a missing date.
                    DateTime UpdatedOn = new DateTime(1900, 1, 1);
                    if (!DBNull.Value.Equals(dr["UpdatedOn"]))
                    {
                        UpdatedOn =Convert.ToDateTime(dr["UpdatedOn"]);
                    }
                    // Values are matched to columns by position, so their order must follow the
                    // Columns.Add calls above. The creator's names are joined directly, and DBNull
                    // turns into an empty string there. CreatedOn has no NULL check, so a NULL
                    // makes Convert.ToDateTime throw and the method returns null. Formatting to
                    // "yyyy-MM-dd HH:mm:ss" and converting back drops fractional seconds, so
                    // 10:15:30.750 is stored as 10:15:30.
                    vCategoryTable.Rows.Add(dr["Id"],dr["Name"], dr["GLID"],dr["GLCode"], dr["PayId"],
                   dr["PaymentMethod"],
                  (dr["FirstName"] + " " + dr["LastName"]), (Convert.ToDateTime(dr["CreatedOn"]).ToString("yyyy-MM-dd HH:mm:ss")), (lUpFirstName+" "+lUpLastName),
                  UpdatedOn.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                dr.Close();
                return vCategoryTable;
            }
            catch (Exception ex)
            {
                // Every method in this class handles errors the same way: it sets the flag,
                // prefixes the message with the method's name and returns a failure value instead
                // of rethrowing.
                cErrorFlag = true;
                cErrorLog = "DB_GetExpCategory :" + ex.Message;
                return null;
            }
            finally
            {
                // Runs on both the success path and the error path, so the connection is handed
                // back even when the read fails partway through.
                ocSql.CloseDatabaseConncetion(cn);
            }
            
        }
        /// <summary>
        /// Inserts a fuel category named vCategoryName and records vUserId as its creator. Returns
        /// true once ExecuteNonQuery completes without throwing, and false with cErrorLog set
        /// otherwise. It does not check how many rows were affected.
        /// </summary>
        public Boolean StoreFuelCategory(String vCategoryName, int vUserId)
        {
           
            try
            {
                ClearErrors();
                
                String cStoreProc;
                cStoreProc = "spStoreFuelCategory";
                SqlParameter[] cParam = new SqlParameter[3];
                // No size is given for @CategoryName, so the provider derives one from the length
                // of the value.
                cParam[0] = new SqlParameter("@CategoryName", SqlDbType.NVarChar); cParam[0].Value = vCategoryName;
                cParam[1] = new SqlParameter("@CreatedBy", SqlDbType.BigInt); cParam[1].Value = vUserId;
                // The timestamp comes from the application server's local clock, formatted to
                // whole seconds. The provider converts the string to the DateTime the parameter
                // declares.
                cParam[2] = new SqlParameter("@CreatedOn", SqlDbType.DateTime); cParam[2].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                
                // ocSql receives a connection string rather than an open connection, so this
                // method has no connection to close.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreProc, cParam);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreFuelCategory :" + ex.Message;
                return false;
            }
            
        }

        /// <summary>
        /// Renames the fuel category CateId to vCategoryName and stamps vUserId and the local time
        /// as the update. It returns true even if no row has that id, because only exceptions count
        /// as failure.
        /// </summary>
        public Boolean UpdateFuelCateGory(int CateId, String vCategoryName, int vUserId)
        {
            
            try
            {
                ClearErrors();
                String cStoreProc;
                cStoreProc = "spUpdateFuelCateGory";
                SqlParameter[] cParam = new SqlParameter[4];
                cParam[0] = new SqlParameter("@CateId", SqlDbType.BigInt); cParam[0].Value = CateId;
                cParam[1] = new SqlParameter("@CateName", SqlDbType.NVarChar); cParam[1].Value = vCategoryName;
                cParam[2] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt); cParam[2].Value = vUserId;
                cParam[3] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime); cParam[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreProc, cParam);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateFuelCateGory :" + ex.Message;
                return false;
            }
           
        }
        /// <summary>
        /// Works like GetExpCategory for fuel categories, but the result has no GL or payment
        /// columns and neither mode takes a category type. Returns six columns, or null on error.
        /// </summary>
        public DataTable GetFuelCategory(int plimit, int pPageNo, String vMode,String vSearchString)
        {
            SqlConnection cn = new SqlConnection();
            try
            {
                ClearErrors();
                ClearErrors();
                DataTable vCategoryTable = new DataTable();
                vCategoryTable.Columns.Add("CateId");
                vCategoryTable.Columns.Add("CateName");
                vCategoryTable.Columns.Add("CreatedBy");
                vCategoryTable.Columns.Add("CreatedOn", typeof(DateTime));
                vCategoryTable.Columns.Add("UpdatedBy");
                vCategoryTable.Columns.Add("UpdatedOn", typeof(DateTime));
                String cStoreProc = String.Empty;
                SqlParameter[] cParam = null;
                // "First" pages through all fuel categories, while "SFirst" adds a search string
                // cut to 50 characters. Any other mode leaves cStoreProc empty and cParam null.
                switch (vMode)
                {
                    case "First":
                        {
                            cStoreProc = "spGetFuelCategory";
                            cParam = new SqlParameter[2];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;

                        }
                        break;
                    case "SFirst":
                        {
                            cStoreProc = "spGetSearchFuelCategory";
                            cParam = new SqlParameter[3];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;
                            cParam[2] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50); cParam[2].Value = vSearchString;

                        }
                        break;
                }
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    String lUpFirstName = string.Empty;
                    if (!DBNull.Value.Equals(dr["UpFirstName"]))
                    {
                        lUpFirstName = Convert.ToString(dr["UpFirstName"]);
                    }
                    String lUpLastName = string.Empty;
                    if (!DBNull.Value.Equals(dr["UpLastName"]))
                    {
                        lUpLastName = Convert.ToString(dr["UpLastName"]);
                    }
                    DateTime UpdatedOn = new DateTime(1900, 1, 1);
                    if (!DBNull.Value.Equals(dr["UpdatedOn"]))
                    {
                        UpdatedOn =Convert.ToDateTime(dr["UpdatedOn"]);
                    }
                    // The six values line up with the six columns above. CreatedOn is not
                    // NULL-checked, so a NULL there sends the call to the catch block.
                    vCategoryTable.Rows.Add(dr["Id"], dr["Name"],
                   (dr["FirstName"] + " " + dr["LastName"]), (Convert.ToDateTime(dr["CreatedOn"]).ToString("yyyy-MM-dd HH:mm:ss")), (lUpFirstName+" "+lUpLastName),
                   UpdatedOn.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                dr.Close();
                return vCategoryTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelCategory :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
            
        }
        /// <summary>
        /// Returns one page of an employee's expense requests, filtered by pStatus, as fifteen
        /// columns including category, payment method and billable flag. Returns null with
        /// cErrorLog set if the query or any conversion fails.
        /// </summary>
        public DataTable GetEmpExpenseRequests(int pStatus, int vEmpId, int plimit, int ppageno)
        {
           SqlConnection cn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("ExpReqId", typeof(int));
                vDataTable.Columns.Add("EmpId", typeof(int));
                vDataTable.Columns.Add("EmpCode");
                vDataTable.Columns.Add("FirstName");
                vDataTable.Columns.Add("LastName");
                vDataTable.Columns.Add("ExPId", typeof(int));
                vDataTable.Columns.Add("ExpDate", typeof(DateTime));
                vDataTable.Columns.Add("STATUS", typeof(int));
                vDataTable.Columns.Add("ExpMerchant");
                vDataTable.Columns.Add("ExpCategoryId", typeof(int));
                vDataTable.Columns.Add("ExpCategoryName");
                vDataTable.Columns.Add("PayMethod", typeof(int));
                vDataTable.Columns.Add("PayMethodName");
                vDataTable.Columns.Add("Notes");
                vDataTable.Columns.Add("isBillable", typeof(int));

                String cStoreProc = "spGetEmpExpenseRequests";
                SqlParameter[] cParam = new SqlParameter[4];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
                // pStatus goes out as TinyInt, so it must lie between 0 and 255.
                cParam[1] = new SqlParameter("@pStatus", SqlDbType.TinyInt); cParam[1].Value = pStatus;
                cParam[2] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[2].Value = plimit;
                cParam[3] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[3].Value = ppageno;

               
                // The parameters are built before the connection opens, so a failure while
                // building them never opens a connection.
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // ExpDate is cut to "yyyy-MM-dd" and parsed back into the DateTime column, so
                    // the time of day becomes midnight. A NULL ExpDate makes Convert.ToDateTime
                    // throw and the method returns null. The integer columns convert the reader
                    // values as each row is added.
                    vDataTable.Rows.Add(dr["ExpReqId"], dr["EmpId"], dr["EmpCode"], dr["FirstName"], dr["LastName"],
                  dr["ExPId"], (Convert.ToDateTime(dr["ExpDate"]).ToString("yyyy-MM-dd")), dr["STATUS"], dr["ExpMerchant"], dr["ExpCategoryId"],
                  dr["ExpCategoryName"], dr["PayMethod"],dr["PayMethodName"],dr["Notes"], dr["isBillable"]);
                
                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
               cErrorFlag = true;
               cErrorLog = "DB_GetEmpExpenseRequests :" + ex.Message;
                return null;
            }
            finally {
                ocSql.CloseDatabaseConncetion(cn);
                }

        }
        /// <summary>
        /// Returns one page of an employee's fuel requests, filtered by pStatus, with vehicle,
        /// distance, payment and amount details in 22 columns. Returns null on any error.
        /// </summary>
        public DataTable GetEmpFuelRequests(int pStatus, int vEmpId, int plimit, int ppageno)
        {
            SqlConnection cn = new SqlConnection();
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("FuelReqId", typeof(int));
                vDataTable.Columns.Add("EmpId", typeof(int));
                vDataTable.Columns.Add("EmpCode");
                vDataTable.Columns.Add("FirstName");
                vDataTable.Columns.Add("LastName");
                vDataTable.Columns.Add("FuelId", typeof(int));
                vDataTable.Columns.Add("FuelDate", typeof(DateTime));
                vDataTable.Columns.Add("STATUS", typeof(int));
                vDataTable.Columns.Add("FuelCategoryId", typeof(int));
                vDataTable.Columns.Add("FuelCategoryName");
                vDataTable.Columns.Add("VehName");
                vDataTable.Columns.Add("VehTypeId",typeof(int));
                vDataTable.Columns.Add("VehTypeName");
                vDataTable.Columns.Add("DistFlag",typeof(int));
                // TotalDist and FuelAmt are typed as double. Their values are converted as rows
                // are added, so a value that can't be turned into a number makes Rows.Add throw.
                vDataTable.Columns.Add("TotalDist", typeof(double));
                vDataTable.Columns.Add("DistFrom");
                vDataTable.Columns.Add("DistTo");
                vDataTable.Columns.Add("PayMethod", typeof(int));
                vDataTable.Columns.Add("PayMethodName");
                vDataTable.Columns.Add("Notes");
                vDataTable.Columns.Add("isBillable", typeof(int));
                vDataTable.Columns.Add("FuelAmt", typeof(double));

                String cStoreProc = "spGetEmpFuelRequests";
                SqlParameter[] cParam = new SqlParameter[4];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
                cParam[1] = new SqlParameter("@pStatus", SqlDbType.TinyInt); cParam[1].Value = pStatus;
                cParam[2] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[2].Value = plimit;
                cParam[3] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[3].Value = ppageno;

               
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // The 22 values must match the 22 columns in order. FuelDate keeps only the
                    // date part, as in GetEmpExpenseRequests.
                    vDataTable.Rows.Add(dr["FuelReqId"], dr["EmpId"], dr["EmpCode"], dr["FirstName"], dr["LastName"],
                  dr["FuelId"], (Convert.ToDateTime(dr["FuelDate"]).ToString("yyyy-MM-dd")), dr["STATUS"], dr["FuelCategoryId"], dr["FuelCategoryName"], dr["VehName"], dr["VehTypeId"],
                  dr["VehTypeName"],dr["DistFlag"],dr["TotalDist"],dr["DistFrom"],dr["DistTo"],dr["PayMethod"],dr["PayMethodName"],dr["Notes"], dr["isBillable"], dr["FuelAmt"]);

                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpFuelRequests " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }

        }
      
        /// <summary>
        /// Lists the expense entries linked to one employee, with the expense id, name and amount.
        /// Only the Id column is typed (int), and the other columns hold text.
        /// </summary>
        public DataTable GetEmpExpDetails(int vEmpId)
        {
            // cn starts as null here, unlike the methods above. An exception before the open
            // therefore passes null to CloseDatabaseConncetion.
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("EmpExpId");
                vDataTable.Columns.Add("EmpId");
                vDataTable.Columns.Add("Id",typeof(int));
                vDataTable.Columns.Add("Name");
                vDataTable.Columns.Add("ExpAmt");

                String cStoreProc = "spGetEmpExpDetails";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[1];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
               

                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // The reader's columns are renamed by position: Id goes to EmpExpId, Emp_Id to
                    // EmpId, Exp_Id to Id and Exp_Amt to ExpAmt. Callers must read the table
                    // names, not the procedure's names.
                    vDataTable.Rows.Add(dr["Id"], dr["Emp_Id"], dr["Exp_Id"],
                  dr["Name"], dr["Exp_Amt"]);
                    
                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpExpDetails :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }

        }

       
        /// <summary>
        /// Returns true when spCheckEmpExpWithZero yields at least one row for the employee, and
        /// false when it yields none. The rows are never read; only their presence counts.
        /// </summary>
        public Boolean CheckEmpExpWithZero(int vEmpId)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                String cStoreProc = "spCheckEmpExpWithZero";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[1];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;

                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                // HasRows tells whether any row exists without advancing the reader. Both branches
                // close the reader before returning.
                if (dr.HasRows)
                {
                    dr.Close();
                    return true;
                }
                else
                {
                    dr.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An error also returns false, which looks the same as "no rows". Callers must
                // check cErrorFlag to tell the two apart.
                cErrorFlag = true;
                cErrorLog = "DB_CheckJrExpWithZero :" + ex.Message;
                return false;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
            
        }
      
        


        /// <summary>
        /// Fetches a single amount for an employee and expense id through ExecuteScalar. Returns 0
        /// on error, so callers must check cErrorFlag to tell a failure from a real zero.
        /// </summary>
        public Double GetExpenceAmt(int vEmpId, int vExpId)
        {
            try
            {
                ClearErrors();
                String cStoreProc = "spGetExpenceAmt";
                SqlParameter[] cParam = new SqlParameter[2];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
                cParam[1] = new SqlParameter("@ExpId", SqlDbType.BigInt); cParam[1].Value = vExpId;

                return Convert.ToDouble(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cStoreProc, cParam));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpenceAmt :" + ex.Message;
                return 0;
            }
                
        }
        /// <summary>
        /// Returns the approved expense lines for one employee, category and day as four text
        /// columns. Returns null on error.
        /// </summary>
        public DataTable GetEmpExpApproved(int vEmpId, int vExpCatId, DateTime vExpDate)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("EmpId");
                vDataTable.Columns.Add("ExpCatId");
                vDataTable.Columns.Add("ExpDate");
                vDataTable.Columns.Add("ExpAmt");

                String cStoreProc = "spGetEmpExpApproved";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[3];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
                cParam[1] = new SqlParameter("@ExpCatId", SqlDbType.BigInt); cParam[1].Value = vExpCatId;
                // Only the date part of vExpDate is sent. A time such as 14:30 reaches the
                // procedure as midnight of the same day.
                cParam[2] = new SqlParameter("@ExpDate", SqlDbType.DateTime); cParam[2].Value = vExpDate.ToString("yyyy-MM-dd");
               

                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // Exp_Category feeds ExpCatId and Item_Amt feeds ExpAmt. Exp_Date is
                    // reformatted as "yyyy-MM-dd" text, and a NULL there sends the call to the
                    // catch block.
                    vDataTable.Rows.Add(dr["EmpId"], dr["Exp_Category"],
                  (Convert.ToDateTime(dr["Exp_Date"]).ToString("yyyy-MM-dd")), dr["Item_Amt"]);
                    
                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpExpApproved :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
            
        }
        /// <summary>
        /// Returns the lines of one expense, given its id, with employee, category, date and
        /// amount. Returns null on error.
        /// </summary>
        public DataTable GetCurrExpDetailsByExpId(int vExpId)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("EmpId");
                vDataTable.Columns.Add("ExpId");
                vDataTable.Columns.Add("ExpCatId");
                vDataTable.Columns.Add("ExpDate");
                vDataTable.Columns.Add("ExpAmt");

                String cStoreProc = "spGetCurrExpDetailsByExpId";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[1];
                cParam[0] = new SqlParameter("@ExpId", SqlDbType.BigInt); cParam[0].Value = vExpId;
                

                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // The date comes from the reader's Date column and is stored in ExpDate as
                    // "yyyy-MM-dd" text. A NULL date throws and the method returns null.
                    vDataTable.Rows.Add(dr["EmpId"], dr["Exp_Id"], dr["Exp_Category"],
                  (Convert.ToDateTime(dr["Date"]).ToString("yyyy-MM-dd")), dr["Item_Amt"]);
                    
                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCurrExpDetailsByExpId :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
           
        }

        /// <summary>
        /// Returns an employee's approved fuel entries for one day, with the entry id, date and
        /// amount. The date parameter is cut to its date part, as in GetEmpExpApproved.
        /// </summary>
        public DataTable GetEmpFuelApproved(int vEmpId, DateTime vFuelDate)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("EmpId");
                vDataTable.Columns.Add("EmpFuelId");
                vDataTable.Columns.Add("FuelDate");
                vDataTable.Columns.Add("FuelAmt");

                String cStoreProc = "spGetEmpFuelApproved";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[2];
                cParam[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); cParam[0].Value = vEmpId;
                cParam[1] = new SqlParameter("@FuelDate", SqlDbType.DateTime); cParam[1].Value = vFuelDate.ToString("yyyy-MM-dd");

                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // Fuel_Date is added without formatting. The text FuelDate column therefore
                    // holds the value's default string form rather than the "yyyy-MM-dd" text the
                    // other methods produce.
                    vDataTable.Rows.Add(dr["EmpId"], dr["Fuel_Id"],
                  dr["Fuel_Date"], dr["Amt"]);
                  
                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpFuelApproved :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
           
        }

        /// <summary>
        /// Looks up the amount and date for one fuel id. The result is still a table, holding one
        /// row per row the procedure returns, and it is empty if none match.
        /// </summary>
        public DataTable GetFuelAmtById(int vFuelId)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("FuelAmt");
                vDataTable.Columns.Add("FuelDate");

                String cStoreProc = "spGetFuelAmtById";
                cn = ocSql.OpenDatabaseConnection();
                SqlParameter[] cParam = new SqlParameter[1];
                cParam[0] = new SqlParameter("@FuelId", SqlDbType.BigInt); cParam[0].Value = vFuelId;
    
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // Amt and Fuel_Date are stored unformatted, in that order, in the two text
                    // columns.
                    vDataTable.Rows.Add(dr["Amt"], dr["Fuel_Date"]);

                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelAmtById :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
        }

        /// <summary>
        /// Inserts a vehicle type and records vUserId and the local time, to the second, as its
        /// creation. Returns false and sets cErrorLog if the procedure throws.
        /// </summary>
        public Boolean StoreVehType(String vVehType, int vUserId)
        {
            
            try
            {
                ClearErrors();
                
                String cStoreProc;
                cStoreProc = "spStoreVehType";
                SqlParameter[] cParam = new SqlParameter[3];
                cParam[0] = new SqlParameter("@VehType", SqlDbType.NVarChar); cParam[0].Value = vVehType;
                cParam[1] = new SqlParameter("@CreatedBy", SqlDbType.BigInt); cParam[1].Value = vUserId;
                cParam[2] = new SqlParameter("@CreatedOn", SqlDbType.DateTime); cParam[2].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreProc, cParam);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreVehType :" + ex.Message;
                return false;
            }
           
        }
        /// <summary>
        /// Renames vehicle type vehTypeId to vVehType and stamps vUserId and the local time as the
        /// update. Success means only that no exception occurred.
        /// </summary>
        public Boolean UpdateVehType(int vehTypeId, String vVehType, int vUserId)
        {
           
            try
            {
                ClearErrors();
                String cStoreProc;
                cStoreProc = "spUpdateVehType";
                SqlParameter[] cParam = new SqlParameter[4];
                cParam[0] = new SqlParameter("@VehTypeId", SqlDbType.BigInt); cParam[0].Value = vehTypeId;
                cParam[1] = new SqlParameter("@VehType", SqlDbType.NVarChar); cParam[1].Value = vVehType;
                cParam[2] = new SqlParameter("@Updatedby", SqlDbType.BigInt); cParam[2].Value = vUserId;
                cParam[3] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime); cParam[3].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreProc, cParam);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateVehType :" + ex.Message;
                return false;
            }
           
        }
        /// <summary>
        /// Returns one page of vehicle types as six columns. vMode chooses between the plain
        /// listing and the 50-character search, as in GetFuelCategory.
        /// </summary>
        public DataTable GetVehType(int plimit, int pPageNo, String vMode,  String vSearchString)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vVehTypeTable = new DataTable();
                vVehTypeTable.Columns.Add("VehTypeId");
                vVehTypeTable.Columns.Add("VehType");
                vVehTypeTable.Columns.Add("CreatedBy");
                vVehTypeTable.Columns.Add("CreatedOn", typeof(DateTime));
                vVehTypeTable.Columns.Add("UpdatedBy");
                vVehTypeTable.Columns.Add("UpdatedOn", typeof(DateTime));

                String cStoreProc = String.Empty;
                SqlParameter[] cParam = null;
                switch (vMode)
                {
                    case "First":
                        {
                            cStoreProc = "spGetVehType";
                            cParam = new SqlParameter[2];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;
                         
                        }
                        break;
                    case "SFirst":
                        {
                            cStoreProc = "spGetSearchVehType";
                            cParam = new SqlParameter[3];
                            cParam[0] = new SqlParameter("@pLimit", SqlDbType.BigInt); cParam[0].Value = plimit;
                            cParam[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); cParam[1].Value = pPageNo;
                            cParam[2] = new SqlParameter("@SearchString", SqlDbType.NVarChar, 50); cParam[2].Value = vSearchString;
                          
                        }
                        break;
                }
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    String lUFirstName = string.Empty;
                    // The updater's names come from the UFirstName and ULastName columns here, not
                    // the UpFirstName and UpLastName used by the category readers. A NULL name
                    // becomes an empty string.
                    if (!DBNull.Value.Equals(dr["UFirstName"]))
                    {
                        lUFirstName = Convert.ToString(dr["UFirstName"]);
                    }
                    String lULastName = string.Empty;
                    if (!DBNull.Value.Equals(dr["ULastName"]))
                    {
                        lULastName = Convert.ToString(dr["ULastName"]);
                    }
                    // A NULL update date becomes 1900-01-01 00:00, as in the category readers.
                    DateTime UpdatedOn = new DateTime(1900, 1, 1);
                    if (!DBNull.Value.Equals(dr["UpdatedOn"]))
                    {
                        UpdatedOn = Convert.ToDateTime(dr["UpdatedOn"]);
                    }
                    // Veh_Type fills VehType. CreatedOn has no NULL check, so a NULL there sends
                    // the call to the catch block.
                    vVehTypeTable.Rows.Add(dr["Id"], dr["Veh_Type"],
                  (dr["FirstName"] + " " + dr["LastName"]), (Convert.ToDateTime(dr["CreatedOn"]).ToString("yyyy-MM-dd HH:mm:ss")),
                  lUFirstName + " " + lULastName, UpdatedOn.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                dr.Close();
                return vVehTypeTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetVehType :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }

        }
        /// <summary>
        /// Finds employees matched by vEmp through spGetEmpLikeWise and returns their id, code and
        /// full name. Returns null on error.
        /// </summary>
        public DataTable GetEmpLikeWise(String vEmp)
        {
            SqlConnection cn = null;
            try
            {
                ClearErrors();
                DataTable vDataTable = new DataTable();
                vDataTable.Columns.Add("EmpId");
                vDataTable.Columns.Add("EmpCode");
                vDataTable.Columns.Add("EmpName");

                String cStoreProc = "spGetEmpLikeWise";
                SqlParameter[] cParam = new SqlParameter[1];
                // vEmp is sent as NVarChar(50), so only its first 50 characters reach the
                // procedure.
                cParam[0] = new SqlParameter("@Emp", SqlDbType.NVarChar, 50); cParam[0].Value = vEmp;
                cn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(cn, CommandType.StoredProcedure, cStoreProc, cParam);
                while (dr.Read())
                {
                    // EmpName joins FirstName and LastName with a space. A NULL part becomes an
                    // empty string, so a missing last name leaves a trailing space.
                    vDataTable.Rows.Add(dr["Id"], dr["Emp_Code"], (dr["FirstName"] + " " + dr["LastName"]));

                }
                dr.Close();
                return vDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetEmpLikeWise :" + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cn);
            }
            
        }
       

    }
}
