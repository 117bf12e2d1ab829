/*
 * Wraps stored procedures for expense categories, GL codes, approvers, cars, engine sizes, Bp
 * numbers and expense records. Read methods open a connection through ocSql, run a procedure, copy
 * reader columns by position into a DataTable with fixed column names, and close the connection in
 * finally. Write methods pass ocSql.connString() to ExecuteNonQuery instead of an open connection.
 * Every method catches its own exceptions, sets cErrorFlag and cErrorLog, and returns false, null
 * or -1, so callers must check the return value before reading cErrorLog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Core;

namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        public bool DelExpCatMaster(int vCatId)
        {
            // This connection is never opened or used, because ExecuteNonQuery is given a
            // connection string.
            SqlConnection conn = new SqlConnection();

            try
            { 
                ClearErrors();
                string sql = "spDelEmpCatMaster";

                SqlParameter[] param = new SqlParameter[1];
                // An int always fits in BigInt, so every argument, negatives included, is sent
                // unchanged.
                param[0] = new SqlParameter("@vEmpCatId", SqlDbType.BigInt); param[0].Value = vCatId;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sql, param);
                return true;
            }
            catch (Exception e)
            {
                // The exception is swallowed here and not rethrown. The prefixed message in
                // cErrorLog is the only trace of the failure left for the caller.
                cErrorFlag = true;
                cErrorLog = "DB_DelExpCatMaster :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method returns true when no exception is thrown, whether or not a row matched. On
        /// failure it returns false with the error recorded.
        /// </summary>
        public bool DelExpGLCodeMaster(int vGLcodeId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                string sql = "spDelExpGLCodeMaster";

                SqlParameter[] param = new SqlParameter[1];
                // The id is sent as given, with no check for zero or negative values, so the
                // procedure alone decides what such an id does.
                param[0] = new SqlParameter("@vExpGLcodeId", SqlDbType.BigInt); param[0].Value = vGLcodeId;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sql, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DelExpGLCodeMaster :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method fills a fixed five-column grid table from one of two paging procedures. It
        /// returns null on any error.
        /// </summary>
        public DataTable GetExpGLCodeforGrid(int vLimit, string vMode, int vPageNo, string vSearchString)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                // Only GLId is typed int, and the other four columns are untyped string columns.
                // The int type matters for the sort below: ids 9 and 10 come back as 10 then 9. As
                // text they would sort "9" after "10".
                dt.Columns.Add("GLId", typeof(int));
                dt.Columns.Add("ExpCatId");
                dt.Columns.Add("ExpCatName");
                dt.Columns.Add("GLCode");
                dt.Columns.Add("Status");

                // param stays null and sql stays empty until a recognised mode sets them.
                SqlParameter[] param = null;

                string sql = "";

                // Only "First" and "SFirst" are handled. Any other mode leaves sql empty and param
                // null, and the reader call then throws, so the method returns null with
                // cErrorFlag set.
                switch (vMode)
                {
                    case "First":
                        sql = "spGetFirstExpGLCodeMaster";
                        param = new SqlParameter[2];
                        // Page number and limit are passed straight through with no range check.
                        // What a zero or negative value does depends on the procedure.
                        param[0] = new SqlParameter("@pPageNo", SqlDbType.BigInt); param[0].Value = vPageNo;
                        param[1] = new SqlParameter("@vLimit", SqlDbType.BigInt); param[1].Value = vLimit;
                        break;

                    case "SFirst":
                        sql = "spSearchFirstExpGLCodeMaster";
                        param = new SqlParameter[3];
                        // The search text parameter is sized to 50 characters. Longer text is cut
                        // to 50 when sent, so the search runs on the first 50 characters only.
                        param[0] = new SqlParameter("@vSearchString", SqlDbType.NVarChar, 50); param[0].Value = vSearchString;
                        param[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt); param[1].Value = vPageNo;
                        param[2] = new SqlParameter("@vLimit", SqlDbType.BigInt); param[2].Value = vLimit;
                        break;
                }

                // conn is replaced here only after the parameters are built. If anything earlier
                // throws, finally passes the unopened SqlConnection created at the top to
                // CloseDatabaseConncetion.
                conn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The reader column names differ from the table's: GLiD becomes GLId, CatId
                    // becomes ExpCatId, CatName becomes ExpCatName, and GL_code becomes GLCode.
                    // Values are copied by position, so this array must stay in the same order as
                    // the Columns.Add calls.
                    dt.Rows.Add(new object[] { dr["GLiD"] 
                                            ,dr["CatId"]
                                            ,dr["CatName"]
                                            ,dr["GL_code"]
                                            ,dr["Status"]
                                            });
                }
                dr.Close();

                DataView dView = new DataView(dt);
                // DataView sort expressions match column names case-insensitively, so "GLiD"
                // resolves to the "GLId" column added above. The grid therefore always comes back
                // newest id first, whatever order the stored procedure returned.
                dView.Sort = "GLiD DESC";
                // ToTable copies the rows in the view's sorted order into a new table, so callers
                // get the sorted data without keeping a DataView.
                return dView.ToTable();
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpGLCodeforGrid DB# " + ex.Message;
                // A null return always means an exception was caught. A mode that finds no rows
                // returns an empty sorted table instead.
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }


        /// <summary>
        /// This method returns approvers with typed int EmployeeID and Priority columns, so a
        /// DBNull or non-numeric value makes the row add throw and the method return null. Unlike
        /// the other methods, it does not call ClearErrors first, so flags from an earlier failure
        /// stay set after a success.
        /// </summary>
        public DataTable GetApproverEmpList(int vReqBy, int vReqType)
        {
            DataTable dt = new DataTable();
            SqlConnection sqlConn = null;
            try
            {
                dt.Columns.Add("EmployeeID", typeof(int));
                dt.Columns.Add("Priority", typeof(int));
                dt.Columns.Add("Email");

                // The procedure name is sent exactly as spelled here, so it must keep the single p
                // in Aprover.
                string sql = "spGetAproverEmployees";
                sqlConn = ocSql.OpenDatabaseConnection();
                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@vEmpId", SqlDbType.BigInt); param[0].Value = vReqBy;
                // Only this parameter is Int. Every other id in this class is sent as BigInt.
                param[1] = new SqlParameter("@Type", SqlDbType.Int); param[1].Value = vReqType;
                SqlDataReader dr = ocSql.ExecuteReader(sqlConn,CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // Emp_Id fills EmployeeID. Both it and Priority are converted to int as the
                    // row is added, while Email stays untyped.
                    dt.Rows.Add(new object[] { dr["Emp_Id"] 
                                            ,dr["Priority"]
                                            ,dr["Email"]
                                            });
                }
                dr.Close();
                // When no approvers are found, an empty table is returned, not null, so null from
                // this method signals only a caught exception.
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "db_GetApproverEmpList : " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(sqlConn);
            }
        }

        public DataTable GetStatusByExpFuelId(int pExpFuelId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpReqId");
                dt.Columns.Add("Status");

                // The error text below says GetStatusByExpReqId, so log entries from this method
                // carry that name.
                string sql = "sp_GetStatusByExpFuelId";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                // The parameter value is set after the connection opens. The order does not
                // matter, because the array is read only when ExecuteReader runs.
                param[0] = new SqlParameter("@expFuelId", SqlDbType.BigInt); param[0].Value = pExpFuelId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The reader's Id fills ExpReqId.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["Status"]
                                            });
                }
                dr.Close();
                // An unknown expFuelId yields an empty table with the two columns, not null.
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetStatusByExpReqId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetCarDetailByCarId(int pcarId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                // All eight columns are untyped, so values are stored as text and a DBNull from
                // the reader stays DBNull in the row.
                dt.Columns.Add("CarId");
                dt.Columns.Add("CarReg");
                dt.Columns.Add("MakeModel");
                dt.Columns.Add("FuelId");
                dt.Columns.Add("FuelType");
                dt.Columns.Add("EngId");
                dt.Columns.Add("EngineSize");
                dt.Columns.Add("CreatedOn");

                string sql = "sp_GetCarDetailsByCarId";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                param[0] = new SqlParameter("@carId", SqlDbType.BigInt); param[0].Value = pcarId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The reader's "con" column fills CreatedOn, and Veh_Type fills FuelType.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["CarReg"]
                                            ,dr["MakeModel"]
                                            ,dr["fuelId"]
                                            ,dr["Veh_Type"]
                                            ,dr["engId"]
                                            ,dr["EngName"]
                                            ,dr["con"]
                                            });
                }
                dr.Close();
                // A car id with no match yields an empty table. More than one row is kept if the
                // procedure returns several.
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCarDetailByCarId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetBranchByEmpId(int pEmpId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("BranchId");
                dt.Columns.Add("BranchName");
                dt.Columns.Add("BranchCode");

                string sql = "sp_BranchByEmpId";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                param[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); param[0].Value = pEmpId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // Branch_Name and Branch_Code fill BranchName and BranchCode. An employee
                    // linked to several branches gets one row per branch, in the order the
                    // procedure returns them.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["Branch_Name"]
                                            ,dr["Branch_Code"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetBranchByEmpId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        /// <summary>
        /// The employee id, the number and the acting user are all sent as BigInt. The result is
        /// true when no exception is thrown, and false with cErrorLog set otherwise.
        /// </summary>
        public bool StoreBpNumberFromCSV(int EmpId, int Num,int uId)
        {
            try
            { 
                ClearErrors();
                string sql = "sp_AddBpNumFromCSV";

                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@vEmpId", SqlDbType.BigInt); param[0].Value = EmpId;
                param[1] = new SqlParameter("@vNum", SqlDbType.BigInt); param[1].Value = Num;
                param[2] = new SqlParameter("@UserId", SqlDbType.BigInt); param[2].Value = uId;

                // Unlike the read methods, this one creates no SqlConnection at all, so there is
                // no finally block and nothing to close here.
                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sql, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreBpNumber :" + e.Message;
                return false;
            }
        }

        /// <summary>
        /// This method returns true when no exception is thrown, whether or not any car row matched
        /// pCarId.
        /// </summary>
        public bool UpdateCarDetail(int pCarId, int EmpId,string carReg, string MakeModel, int FuelType,int EngSize)
        {
            try
            { 
                ClearErrors();
                string sql = "spUpdateCarDetails";

                SqlParameter[] param = new SqlParameter[6];
                param[0] = new SqlParameter("@carId", SqlDbType.BigInt); param[0].Value = pCarId;
                param[1] = new SqlParameter("@empId", SqlDbType.BigInt); param[1].Value = EmpId;
                // VarChar parameters with no size are sized from the value at send time. A null
                // string reference is not turned into DBNull here.
                param[2] = new SqlParameter("@CarReg", SqlDbType.VarChar); param[2].Value = carReg;
                param[3] = new SqlParameter("@MakeModel", SqlDbType.VarChar); param[3].Value = MakeModel;
                // Parameters go to a stored procedure by name, so the order of this array need not
                // match the procedure's declared order. Only the names must match.
                param[4] = new SqlParameter("@fuelType", SqlDbType.BigInt); param[4].Value = FuelType;
                param[5] = new SqlParameter("@eng_size", SqlDbType.BigInt); param[5].Value = EngSize;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, sql, param);
                return true;
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateCarDetail :" + e.Message;
                return false;
            }
        }

        public DataTable GetEngineSize()
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id");
                dt.Columns.Add("Name");

                string sql = "spGetEngSize";

                conn = ocSql.OpenDatabaseConnection();
                // A null parameter array is passed because this procedure takes no arguments.
                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, null);
                while (dr.Read())
                {
                    // EngName fills the Name column, giving the same Id and Name column pair as
                    // the flag 3 result of GetExpMasters.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["EngName"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEngineSize DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public int AddCarDetails(int pCarId, string carReg, string MakeModel, int FuelType, int flag, int EmpId,int userId,int eng_size)
        {
            SqlConnection conn = null;
            try
            {
                ClearErrors();
                // pId starts at 0, which is the value returned when the reader yields no rows.
                int pId = 0;
                string sql = "sp_StoreCarDetails";

                SqlParameter[] param = new SqlParameter[8];
                // The method's argument order differs from the order of this array. Values are
                // matched to the procedure only by parameter name.
                param[0] = new SqlParameter("@CarId", SqlDbType.BigInt); param[0].Value = pCarId;
                param[1] = new SqlParameter("@EmpId", SqlDbType.BigInt); param[1].Value = EmpId;
                param[2] = new SqlParameter("@carReg", SqlDbType.VarChar); param[2].Value = carReg;
                // The procedure parameter is spelled @MakeMode, so it has to match that name and
                // not MakeModel.
                param[3] = new SqlParameter("@MakeMode", SqlDbType.VarChar); param[3].Value = MakeModel;
                param[4] = new SqlParameter("@fuel_type", SqlDbType.BigInt); param[4].Value = FuelType;
                param[5] = new SqlParameter("@UserId", SqlDbType.BigInt); param[5].Value = userId;
                // TinyInt holds 0 to 255. A flag outside that range fails when the command runs,
                // and the method returns -1.
                param[6] = new SqlParameter("@Flag", SqlDbType.TinyInt); param[6].Value = flag;
                param[7] = new SqlParameter("@eng_size", SqlDbType.BigInt); param[7].Value = eng_size;

                // The connection opens only after all eight parameters are built. If building them
                // throws, conn is still null when finally passes it to CloseDatabaseConncetion.
                conn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                // If the procedure returns more than one row, each one overwrites pId, so only the
                // last row's Id is returned. If it returns no rows, the result stays 0.
                while (dr.Read())
                {
                    // Convert.ToInt32 throws on DBNull, and throws on a value outside the int
                    // range such as 3000000000. Either case lands in the catch and the method
                    // returns -1.
                    pId = Convert.ToInt32(dr["Id"]);
                }
                dr.Close();
                
                // Callers can tell three cases apart: -1 means an exception was logged, 0 means no
                // Id row came back, and any other value is the Id the procedure reported.
                return pId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddCarDetails# " + ex.Message;
                // -1 marks a failure here, while the other methods use false or null for the same
                // case. cErrorLog holds the reason.
                return -1;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetCarDetail(int pEmpId,int pcarId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                // This table has no CreatedOn column, unlike the ByCarId and ByEmpId results, so
                // code reading CreatedOn must not be given this table.
                dt.Columns.Add("CarId");
                dt.Columns.Add("CarReg");
                dt.Columns.Add("MakeModel");
                dt.Columns.Add("FuelId");
                dt.Columns.Add("FuelType");
                dt.Columns.Add("EngId");
                dt.Columns.Add("EngineSize");

                string sql = "spGetCar_Details";

                SqlParameter[] param = new SqlParameter[2];

                conn = ocSql.OpenDatabaseConnection();
                param[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); param[0].Value = pEmpId;
                // Both the employee id and the car id are sent, so the procedure receives two
                // filters rather than one.
                param[1] = new SqlParameter("@carId", SqlDbType.BigInt); param[1].Value = pcarId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // This procedure returns CarId and vehId, while the ByCarId and ByEmpId
                    // readers return Id and fuelId for the same table columns.
                    dt.Rows.Add(new object[] { dr["CarId"] 
                                            ,dr["CarReg"]
                                            ,dr["MakeModel"]
                                            ,dr["vehId"]
                                            ,dr["Veh_Type"]
                                            ,dr["engId"]
                                            ,dr["EngName"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCarDetail DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetCarDetailByEmpId(int pEmpId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("CarId");
                dt.Columns.Add("CarReg");
                dt.Columns.Add("MakeModel");
                dt.Columns.Add("FuelId");
                dt.Columns.Add("FuelType");
                dt.Columns.Add("EngId");
                dt.Columns.Add("EngineSize");
                dt.Columns.Add("CreatedOn");

                string sql = "sp_GetCarDetailsByEmpId";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                param[0] = new SqlParameter("@EmpId", SqlDbType.BigInt); param[0].Value = pEmpId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The mapping is the same as in GetCarDetailByCarId, so tables from either
                    // method have identical columns in the same order.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["CarReg"]
                                            ,dr["MakeModel"]
                                            ,dr["fuelId"]
                                            ,dr["Veh_Type"]
                                            ,dr["engId"]
                                            ,dr["EngName"]
                                            ,dr["con"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCarDetailByEmpId DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpBPNumber(int EmpId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Number");
                string sql = "GetNumberByEid";

                SqlParameter[] param = new SqlParameter[1];

                // As elsewhere, the parameter is ready before the connection opens, and it is read
                // only when ExecuteReader runs.
                param[0] = new SqlParameter("@empId", SqlDbType.BigInt); param[0].Value = EmpId;
                conn = ocSql.OpenDatabaseConnection();

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // Every row is kept, so an employee with several numbers gets several rows. No
                    // rows means an empty table, not null.
                    dt.Rows.Add(new object[] { dr["Number"] });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpBPNumber DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpMasters(int flag)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("Id");
                dt.Columns.Add("Name");
                dt.Columns.Add("PayId");
                dt.Columns.Add("PayName");
                string sql = string.Empty;
                SqlParameter[] param = null;
                // The connection opens before the flag is checked, so an unsupported flag still
                // opens one. finally then releases it after the null-reader failure below.
                conn = ocSql.OpenDatabaseConnection();
                SqlDataReader dr = null;
                // Flags 1 and 2 call the same category procedure and differ only in @catType: flag
                // 1 sends 2 and flag 2 sends 1. Both ask for page 0 with a limit of 100, so at
                // most the first page of categories comes back.
                if (flag == 1)
                {
                    sql = "spGetExpCategory";
                    param = new SqlParameter[3];
                    param[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                    param[0].Value = 100;

                    param[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                    param[1].Value = 0;

                    param[2] = new SqlParameter("@catType", SqlDbType.BigInt);
                    param[2].Value = 2;
                    // The reader is only assigned here and is read by the shared loop after the if
                    // chain.
                    dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                }
                else if (flag == 2)
                {
                    sql = "spGetExpCategory";
                    param = new SqlParameter[3];
                    param[0] = new SqlParameter("@pLimit", SqlDbType.BigInt);
                    param[0].Value = 100;

                    param[1] = new SqlParameter("@pPageNo", SqlDbType.BigInt);
                    param[1].Value = 0;

                    param[2] = new SqlParameter("@catType", SqlDbType.BigInt);
                    param[2].Value = 1;
                    dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                }
                else if (flag == 3)
                {
                    sql = "spGetVehicleTypes";
                    dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, null);
                    while (dr.Read())
                    {
                        // Only two values are given for a four-column table, so PayId and PayName
                        // are left as DBNull in every vehicle type row.
                        dt.Rows.Add(new object[] {dr["Id"] 
                                            ,dr["Name"]
                                            });
                    }
                    dr.Close();
                    // Returning early still runs finally, so the connection is closed for flag 3
                    // as well.
                    return dt;
                }
                // Any flag other than 1, 2 or 3 leaves dr null, so Read throws here. The method
                // then logs the error and returns null.
                while (dr.Read())
                {
                    // "PaymentMethod" from the reader goes into the PayName column. The other
                    // three columns keep their names.
                    dt.Rows.Add(new object[] { dr["Id"] 
                                            ,dr["Name"]
                                            ,dr["PayId"]
                                            ,dr["PaymentMethod"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpMasters DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpenseDataForNotification(int vExpFuelReqMastId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpId");
                dt.Columns.Add("Exp_Date");
                dt.Columns.Add("EmpId");
                dt.Columns.Add("EmpName");

                string sql = "spGetExpenseDataForNotifi";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                param[0] = new SqlParameter("@ExpFuelReqMastId", SqlDbType.BigInt); param[0].Value = vExpFuelReqMastId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // In a custom format, "/" is replaced by the current culture's date separator,
                    // so Exp_Date can come out with dots or dashes on some cultures.
                    // Convert.ToDateTime throws on a DBNull Date, and the method then returns
                    // null. The name is joined as text, so a missing last name leaves a trailing
                    // space.
                    dt.Rows.Add(new object[] { dr["id"] 
                                            ,Convert.ToDateTime(dr["Date"]).ToString("dd/MM/yyyy")
                                            ,dr["EmpId"]
                                            ,dr["EFirstName"] +" "+ dr["ELastName"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpenseDataForNotification  " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpDetails(int pExpId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpId");
                dt.Columns.Add("Exp_Date");
                dt.Columns.Add("Notes");
                dt.Columns.Add("DocName");
                dt.Columns.Add("CreatedBy");
                dt.Columns.Add("CreatedByEmpCode");
                dt.Columns.Add("CreatedByEmpName");
                dt.Columns.Add("CreatedOn");
                dt.Columns.Add("EmpId");
                dt.Columns.Add("EmpName");

                string sql = "spGetExpense_Details";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                // The argument pExpId is sent as @ExpFuelReqMastId, the same parameter the
                // notification method uses.
                param[0] = new SqlParameter("@ExpFuelReqMastId", SqlDbType.BigInt); param[0].Value = pExpId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // Exp_Date uses slashes while CreatedOn uses dashes and a 24-hour time; ":" is
                    // also culture-dependent. A creation time of 14:05:09 becomes "14:05:09", not
                    // "02:05:09". The creator's name comes from FirstName and LastName, and the
                    // employee's from EFirstName and ELastName, in separate columns.
                    dt.Rows.Add(new object[] { dr["id"] 
                                            ,Convert.ToDateTime(dr["Date"]).ToString("dd/MM/yyyy")
                                            ,dr["Notes"]
                                            ,dr["DocName"]
                                            ,dr["CreatedBy"]
                                            ,dr["Emp_Code"]
                                            ,dr["FirstName"] +" "+ dr["LastName"]
                                            ,Convert.ToDateTime(dr["CreatedOn"]).ToString("dd-MM-yyyy HH:mm:ss")
                                            ,dr["EmpId"]
                                            ,dr["EFirstName"] +" "+ dr["ELastName"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpDetails DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpItemDetails(int pExpId)
        {
            SqlConnection conn = new SqlConnection();

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                dt.Columns.Add("ExpItemId");
                dt.Columns.Add("EmpId");
                dt.Columns.Add("ExpId");
                dt.Columns.Add("Descr");
                dt.Columns.Add("Amt");
                dt.Columns.Add("VATAmt");
                dt.Columns.Add("GrossAmt");
                dt.Columns.Add("FileName");
                dt.Columns.Add("VatNil");
                dt.Columns.Add("CategoryId");
                dt.Columns.Add("Category");
                dt.Columns.Add("Date");
                dt.Columns.Add("BranchName");
                dt.Columns.Add("ReCharge_To");
                dt.Columns.Add("isDoc");
                dt.Columns.Add("GLCode");
                dt.Columns.Add("AreaCode");
                dt.Columns.Add("RegionCode");
                dt.Columns.Add("Branch_Code");

                string sql = "spGetExpense_Item_Details";

                SqlParameter[] param = new SqlParameter[1];

                conn = ocSql.OpenDatabaseConnection();
                // The procedure is filtered on @ExpId, so the table holds every item row of that
                // expense, in procedure order.
                param[0] = new SqlParameter("@ExpId", SqlDbType.BigInt); param[0].Value = pExpId;

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The nineteen values must stay in the same order as the Columns.Add calls. In
                    // "dd-MM-yyyy" the dashes are literal, so the Date column text does not change
                    // with culture. A DBNull ExpDate throws and the method returns null.
                    dt.Rows.Add(new object[] { dr["id"] 
                                            ,dr["empid"]
                                            ,dr["Exp_Id"]
                                            ,dr["Descr"]
                                            ,dr["Amt"]
                                            ,dr["VATAmt"]
                                            ,dr["GrossAmt"]
                                            ,dr["FileName"]
                                            ,dr["VatNil"]
                                            ,dr["CategoryId"]
                                            ,dr["Category"]
                                            ,Convert.ToDateTime(dr["ExpDate"]).ToString("dd-MM-yyyy")
                                            ,dr["BranchName"]
                                            ,dr["ReCharge_To"]
                                            ,dr["isDoc"]
                                            ,dr["GLCode"]
                                            ,dr["AreaCode"]
                                            ,dr["RegionCode"]
                                            ,dr["Branch_Code"]
                                            });
                }
                dr.Close();
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpItemDetails DB# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }

        public DataTable GetExpDocument(int pExpId)
        {
            // conn starts as null here rather than a new SqlConnection, so an exception before the
            // open call passes null to CloseDatabaseConncetion.
            SqlConnection conn = null;

            try
            {
                ClearErrors();
                DataTable dt = new DataTable();
                // Unlike the other readers, these columns are typed, so each value is converted to
                // int or DateTime when added. A value that cannot be converted, DBNull included,
                // makes the row add throw, and the method returns null.
                dt.Columns.Add("ExpDocId",typeof(int));
                dt.Columns.Add("EmpId",typeof(int));
                dt.Columns.Add("ExpId",typeof(int));
                dt.Columns.Add("DocDate",typeof(DateTime));
                dt.Columns.Add("FileType");
                dt.Columns.Add("FileName");

                string sql = "spGetExpDocument";

                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@ExpId", SqlDbType.BigInt); param[0].Value = pExpId;
                // The connection opens only after the parameter is built, and the order is the
                // same as in GetExpBPNumber.
                conn = ocSql.OpenDatabaseConnection();

                SqlDataReader dr = ocSql.ExecuteReader(conn, CommandType.StoredProcedure, sql, param);
                while (dr.Read())
                {
                    // The reader's Exp_Fuel_Id fills ExpId, and Id fills ExpDocId.
                    dt.Rows.Add(new object[] { dr["Id"], dr["Emp_Id"], dr["Exp_Fuel_Id"], dr["Doc_Date"], dr["File_Type"], dr["FileName"] });
                }
                dr.Close();
                // DocDate is returned as a DateTime value, not formatted text as in the other
                // expense methods, so callers choose the display format themselves.
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpDocument# " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(conn);
            }
        }
    }
}
