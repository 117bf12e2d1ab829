/*
 * Runs SQL Server stored procedures for expense and fuel change logs, fuel items, temporary image
 * rows, fuel rate settings, form access rights and branch dimension data. Each method calls
 * ClearErrors before any work and builds a typed SqlParameter array for the ocSql helper. Writes
 * and single-value lookups pass a connection string to ExecuteNonQuery or ExecuteScalar. Reads
 * open a connection, copy each reader row into a DataTable with fixed column names, and close the
 * connection in a finally block. Exceptions from a method's body are caught: cErrorFlag and a
 * prefixed cErrorLog are set and false, null, 0 or an empty string is returned, so callers must
 * check the return value or the flag after every call.
 */
using Core;
using Jayrock.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BeldeRix
{
    public partial class ExpDataHelper
    {
        #region ExpReqMast

        /// <summary>
        /// Asks spStoreExpenseDetailsLog to record that user vUpdatedBy changed expense pExpId,
        /// stamped with the application's local clock; returns true once the procedure runs and
        /// false, with cErrorLog set, when anything throws.
        /// </summary>
        public bool StoreExpenseDetailsLog(int pExpId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                //ExpReqMast
                const string cStoreName = "spStoreExpenseDetailsLog";
                SqlParameter[] cSqlParam = new SqlParameter[3];
                cSqlParam[0] = new SqlParameter("@ExpId", SqlDbType.BigInt);
                cSqlParam[0].Value = pExpId;
                cSqlParam[1] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                cSqlParam[1].Value = vUpdatedBy;
                cSqlParam[2] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                // The time goes out as a formatted string that SqlClient converts to DateTime, so
                // fractions of a second are dropped; a moment at 14:05:09.750 is sent as 14:05:09.
                cSqlParam[2].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                // Nothing from the call is inspected, so a procedure that affects no rows still
                // yields true.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreExpenseDetailsLog :" + ex.Message;
                return false;
            }
        }

        #endregion

        #region Expense Fuel Details

        public bool UpdateFuelDetails(int pFuelId, DateTime ExpDate, int pCat, int dflag, string dfrom, string dto, double totaldist, double amt, int payMtd, string pnotes, int isbillable, string pFilename, int TravelType, int car_id, int vExpFueRMId)
        {
            try
            {
                ClearErrors();
                const string cStoreName = "spUpdateFuelDetails";
                // The array length must equal the fourteen parameters set below; setting a
                // fifteenth without growing it throws IndexOutOfRangeException, which the catch
                // reports as a failed update.
                SqlParameter[] cSqlParam = new SqlParameter[14];
                cSqlParam[0] = new SqlParameter("@FuelId", SqlDbType.BigInt);
                cSqlParam[0].Value = pFuelId;
                cSqlParam[1] = new SqlParameter("@Date", SqlDbType.DateTime);
                // Only the date part is sent, so two entries on the same day at different hours
                // store the same value.
                cSqlParam[1].Value = ExpDate.ToString("yyyy-MM-dd");
                cSqlParam[2] = new SqlParameter("@Category", SqlDbType.BigInt);
                cSqlParam[2].Value = pCat;
                // TinyInt holds 0 to 255, so a dflag outside that range cannot be converted on
                // execution and the method returns false.
                cSqlParam[3] = new SqlParameter("@DistFlag", SqlDbType.TinyInt);
                cSqlParam[3].Value = dflag;
                // DistFrom and DistTo are sized at 100, so SqlClient cuts longer text to its first
                // 100 characters before sending.
                cSqlParam[4] = new SqlParameter("@DistFrom", SqlDbType.NVarChar, 100);
                cSqlParam[4].Value = dfrom;
                cSqlParam[5] = new SqlParameter("@DistTo", SqlDbType.NVarChar, 100);
                cSqlParam[5].Value = dto;
                cSqlParam[6] = new SqlParameter("@DistTotal", SqlDbType.Decimal);
                // Precision 18 and scale 2 shape the decimal built from the double, so only two
                // decimal places of the distance and of the amount below reach the procedure.
                cSqlParam[6].Precision = 18;
                cSqlParam[6].Scale = 2;
                cSqlParam[6].Value = totaldist;
                cSqlParam[7] = new SqlParameter("@Amt", SqlDbType.Decimal);
                cSqlParam[7].Precision = 18;
                cSqlParam[7].Scale = 2;
                cSqlParam[7].Value = amt;
                cSqlParam[8] = new SqlParameter("@PayMtd", SqlDbType.BigInt);
                cSqlParam[8].Value = payMtd;
                // Notes and FileName have no size set, so SqlClient sizes each from the length of
                // its value.
                cSqlParam[9] = new SqlParameter("@Notes", SqlDbType.NVarChar);
                cSqlParam[9].Value = pnotes;
                cSqlParam[10] = new SqlParameter("@FileName", SqlDbType.NVarChar);
                cSqlParam[10].Value = pFilename;
                cSqlParam[11] = new SqlParameter("@TravelType", SqlDbType.Int);
                cSqlParam[11].Value = TravelType;
                cSqlParam[12] = new SqlParameter("@CarId", SqlDbType.BigInt);
                cSqlParam[12].Value = car_id;
                cSqlParam[13] = new SqlParameter("@NewExpFulRMId", SqlDbType.BigInt);
                cSqlParam[13].Value = vExpFueRMId;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateFuelDetails :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the expense log: spStoreFuelDetailsLog gets fuel record pFuelId, the
        /// updating user and the local time cut to whole seconds.
        /// </summary>
        public bool StoreFuelDetailsLog(int pFuelId, int vUpdatedBy)
        {
            try
            {
                ClearErrors();
                const string cStoreName = "spStoreFuelDetailsLog";
                SqlParameter[] cSqlParam = new SqlParameter[3];
                cSqlParam[0] = new SqlParameter("@FuelId", SqlDbType.BigInt);
                cSqlParam[0].Value = pFuelId;
                cSqlParam[1] = new SqlParameter("@UpdatedBy", SqlDbType.BigInt);
                cSqlParam[1].Value = vUpdatedBy;
                cSqlParam[2] = new SqlParameter("@UpdatedOn", SqlDbType.DateTime);
                cSqlParam[2].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreFuelDetailsLog :" + ex.Message;
                return false;
            }
        }

        #endregion

        #region Temp Image Details

        /// <summary>
        /// Asks spDeleteTampImgData to remove what is kept under vIdStr, the same key
        /// StoreTampImageData writes and GetTampImgData reads; a key longer than 50 characters is
        /// cut to 50 before it is sent.
        /// </summary>
        public bool DeleteTampImgData(string vIdStr)
        {
            try
            {
                ClearErrors();
                const string cStoreName = "spDeleteTampImgData";
                SqlParameter[] cSqlParam = new SqlParameter[1];
                cSqlParam[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                cSqlParam[0].Value = vIdStr;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_DeleteTampImgData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Saves ImgData under vIdStr; the image parameter has no size, so its length follows the
        /// string, while the key is cut to 50 characters, so a 60-character key and its first 50
        /// characters address the same data.
        /// </summary>
        public bool StoreTampImageData(string vIdStr, string ImgData)
        {
            try
            {
                ClearErrors();
                const string cStoreName = "spStoreTampImageData";
                SqlParameter[] cSqlParam = new SqlParameter[2];
                cSqlParam[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                cSqlParam[0].Value = vIdStr;
                cSqlParam[1] = new SqlParameter("@ImgData", SqlDbType.NVarChar);
                cSqlParam[1].Value = ImgData;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_StoreTampImageData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the image data stored under vIdStr into a one-column table; an empty table means
        /// no rows matched, while null means the read failed.
        /// </summary>
        public DataTable GetTampImgData(string vIdStr)
        {
            SqlConnection cSqlCon = null;
            try
            {
                ClearErrors();

                System.Data.DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("ImgData");

                const string cGetDataName = "spGetTampImgData";
                SqlParameter[] cSqlParam = new SqlParameter[1];
                cSqlParam[0] = new SqlParameter("@IdStr", SqlDbType.NVarChar, 50);
                cSqlParam[0].Value = vIdStr;

                // The connection opened here is closed in finally whether or not the read throws;
                // the reader is drained before returning, so the table is complete in memory.
                cSqlCon = ocSql.OpenDatabaseConnection();
                SqlDataReader ocRs = ocSql.ExecuteReader(cSqlCon, CommandType.StoredProcedure, cGetDataName, cSqlParam);

                while (ocRs.Read())
                {
                    // The output column is named ImgData but is filled from reader column
                    // ImageData, so callers read ImgData while the procedure must return
                    // ImageData.
                    ocDataTable.Rows.Add(ocRs["ImageData"]);
                }
                ocRs.Close();

                return ocDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetTampImgData :" + ex.Message;
                return null;
            }
            finally { ocSql.CloseDatabaseConncetion(cSqlCon); }
        }

        #endregion

        #region Get Business Personal rate from EXPENSE_SETTINGS  -------------------------------------------

        /// <summary>
        /// Loads every settings row spGetExpSettings returns, which takes no parameters, as
        /// business rate, personal rate and the date range they apply to.
        /// </summary>
        public DataTable GetExpSettings()
        {
            SqlConnection cSqlCon = null;
            try
            {
                ClearErrors();

                System.Data.DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("BusinessRate");
                ocDataTable.Columns.Add("PersonalRate");
                ocDataTable.Columns.Add("FromDate");
                ocDataTable.Columns.Add("ToDate");

                const string cGetDataName = "spGetExpSettings";

                cSqlCon = ocSql.OpenDatabaseConnection();
                SqlDataReader ocRs = ocSql.ExecuteReader(cSqlCon, CommandType.StoredProcedure, cGetDataName, null);

                while (ocRs.Read())
                {
                    // Dates become dd-MM-yyyy text in untyped, string columns, so sorting the
                    // table by FromDate orders by day, not year; a NULL FromDate or ToDate makes
                    // Convert.ToDateTime throw, and the whole call returns null rather than a
                    // partial table.
                    ocDataTable.Rows.Add(ocRs["Business_Fuel_Rate"], ocRs["Personal_Fuel_Rate"], Convert.ToDateTime(ocRs["FromDate"]).ToString("dd-MM-yyyy"), Convert.ToDateTime(ocRs["ToDate"]).ToString("dd-MM-yyyy"));
                }
                ocRs.Close();

                return ocDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The log prefix is DB_GetBusinPersonalRate rather than the method name, so search
                // logs for that text.
                cErrorLog = "DB_GetBusinPersonalRate :" + ex.Message;
                return null;
            }
            finally { ocSql.CloseDatabaseConncetion(cSqlCon); }
        }

        #endregion

        #region Get Form UserAccess

        /// <summary>
        /// Fetches the access rights of user vUserId for key code vKeyCode, one table row per row
        /// the procedure returns.
        /// </summary>
        public DataTable GetKeyCodeAccess(int vUserId, int vKeyCode)
        {
            // OpenDatabaseConnection replaces this instance below; if opening throws, finally
            // receives this unopened instance rather than null.
            SqlConnection cSqlCon = new SqlConnection();
            try
            {
                ClearErrors();
                System.Data.DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("Name");
                ocDataTable.Columns.Add("Access");
                ocDataTable.Columns.Add("Add");
                ocDataTable.Columns.Add("Edit");
                ocDataTable.Columns.Add("Delete");
                ocDataTable.Columns.Add("View");
                ocDataTable.Columns.Add("ModuleId");

                const string cGetDataName = "spGetKeyCodeAccess";
                SqlParameter[] cSqlParam = new SqlParameter[2];

                cSqlCon = ocSql.OpenDatabaseConnection();
                cSqlParam[0] = new SqlParameter("@vUserId", SqlDbType.BigInt); cSqlParam[0].Value = vUserId;
                cSqlParam[1] = new SqlParameter("@vKeyCode", SqlDbType.Int); cSqlParam[1].Value = vKeyCode;

                SqlDataReader ocRs = ocSql.ExecuteReader(cSqlCon, CommandType.StoredProcedure, cGetDataName, cSqlParam);

                while (ocRs.Read())
                {
                    // Output columns Add, Delete and View come from reader columns cAdd, cDelete
                    // and cView, while the other four keep their reader names; all columns are
                    // string-typed, so callers compare text rather than numbers or booleans.
                    ocDataTable.Rows.Add(ocRs["Name"], ocRs["Access"], ocRs["cAdd"], ocRs["Edit"], ocRs["cDelete"], ocRs["cView"], ocRs["ModuleId"]);
                }
                ocRs.Close();

                return ocDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetKeyCodeAccess :- " + ex.Message;
                return null;
            }
            finally
            {
                ocSql.CloseDatabaseConncetion(cSqlCon);
            }

        }

        #endregion

        #region Expense Branch Dim

        /// <summary>
        /// Returns one page of branch dimension rows matching vSearchStr; vPageNo and vLimit go
        /// straight to the procedure, which decides how pages are cut, and the reader's lower-case
        /// column names are mapped to the table's names.
        /// </summary>
        public DataTable GetExpBranchDimension(int vPageNo, int vLimit, string vSearchStr)
        {
            SqlConnection cSqlCon = null;
            try
            {
                ClearErrors();

                System.Data.DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("Id");
                ocDataTable.Columns.Add("BranchId");
                ocDataTable.Columns.Add("BranchName");
                ocDataTable.Columns.Add("AreaCode");
                ocDataTable.Columns.Add("RegionCode");

                const string cGetDataName = "sp_GetExpBranchDimData";
                SqlParameter[] cSqlParam = new SqlParameter[3];
                cSqlParam[0] = new SqlParameter("@SearchStr", SqlDbType.NVarChar); cSqlParam[0].Value = vSearchStr;
                cSqlParam[1] = new SqlParameter("@Pageno", SqlDbType.Int); cSqlParam[1].Value = vPageNo;
                cSqlParam[2] = new SqlParameter("@Limit", SqlDbType.Int); cSqlParam[2].Value = vLimit;

                cSqlCon = ocSql.OpenDatabaseConnection();
                SqlDataReader ocRs = ocSql.ExecuteReader(cSqlCon, CommandType.StoredProcedure, cGetDataName, cSqlParam);

                while (ocRs.Read())
                {
                    // Reader column branch_Id lands in BranchId and Branch_Name in BranchName, so
                    // a renamed procedure column throws here and the call returns null.
                    ocDataTable.Rows.Add(ocRs["Id"], ocRs["branch_Id"], ocRs["Branch_Name"], ocRs["area_code"], ocRs["region_code"]);
                }
                ocRs.Close();

                return ocDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpBranchDimension :" + ex.Message;
                return null;
            }
            finally { ocSql.CloseDatabaseConncetion(cSqlCon); }
        }

        public bool UpdateExpBranchDimension(int vId, int vBranchId, int vUserId, string vAreaCode, string RegionCode, DateTime vCurrDate, int vFlag)
        {
            try
            {
                ClearErrors();
                //Expense   
                const string cStoreName = "sp_UpdateExpBrnDimData";
                // UserId sits fifth in the array, after the codes, unlike the argument order; this
                // is harmless because stored procedure parameters bind by name, not position.
                SqlParameter[] cSqlParam = new SqlParameter[7];
                cSqlParam[0] = new SqlParameter("@Id", SqlDbType.BigInt); cSqlParam[0].Value = vId;
                cSqlParam[1] = new SqlParameter("@BranchId", SqlDbType.BigInt); cSqlParam[1].Value = vBranchId;
                cSqlParam[2] = new SqlParameter("@AreaCode", SqlDbType.NVarChar); cSqlParam[2].Value = vAreaCode;
                cSqlParam[3] = new SqlParameter("@RegionCode", SqlDbType.NVarChar); cSqlParam[3].Value = RegionCode;
                cSqlParam[4] = new SqlParameter("@UserId", SqlDbType.BigInt); cSqlParam[4].Value = vUserId;
                cSqlParam[5] = new SqlParameter("@CurrDate", SqlDbType.DateTime); cSqlParam[5].Value = vCurrDate;
                cSqlParam[6] = new SqlParameter("@Flag", SqlDbType.Int); cSqlParam[6].Value = vFlag;

                ocSql.ExecuteNonQuery(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_UpdateExpBranchDimension :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists branch id and name pairs from sp_GetExpBranchDimBranchData; output column BranchId
        /// is filled from reader column branch_Id.
        /// </summary>
        public DataTable GetExpBranchDimBranchData()
        {
            SqlConnection cSqlCon = new SqlConnection();
            try
            {
                ClearErrors();

                DataTable ocDataTable = new DataTable();
                ocDataTable.Columns.Add("BranchId");
                ocDataTable.Columns.Add("Branch_Name");

                const string cGetDataName = "sp_GetExpBranchDimBranchData";

                cSqlCon = ocSql.OpenDatabaseConnection();

                SqlDataReader ocRs = ocSql.ExecuteReader(cSqlCon, CommandType.StoredProcedure, cGetDataName, null);

                while (ocRs.Read())
                {
                    ocDataTable.Rows.Add(ocRs["branch_Id"], ocRs["Branch_Name"]);
                }
                ocRs.Close();

                return ocDataTable;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetExpBranchDimBranchData :" + ex.Message;
                return null;
            }
            finally { ocSql.CloseDatabaseConncetion(cSqlCon); }
        }

        #endregion

        #region Expense Fuel Item Details

        /// <summary>
        /// Sends a fuel item to sp_AddFuelDetails and returns the value ocSql.ExecuteScalar yields,
        /// converted to int, or 0 on failure.
        /// </summary>
        public int AddFuelItemDetails(int vFuelId, int vCategoryId, int vDistFlag, decimal vTotalDist, string vFromDist, string vToDist, decimal vAmount, int vTravelType, int vCarId, int vExpReqMastId, int vFlag, DateTime vFuelDate, string vFileName)
        {
            try
            {
                ClearErrors();
                string cStoreName = "sp_AddFuelDetails";
                SqlParameter[] cSqlParam = new SqlParameter[13];

                cSqlParam[0] = new SqlParameter("@FuelId", System.Data.SqlDbType.BigInt);
                cSqlParam[0].Value = vFuelId;
                cSqlParam[1] = new SqlParameter("@Category", System.Data.SqlDbType.BigInt);
                cSqlParam[1].Value = vCategoryId;
                cSqlParam[2] = new SqlParameter("@DistFlag", System.Data.SqlDbType.Int);
                cSqlParam[2].Value = vDistFlag;
                // These decimals get no precision or scale, so SqlClient derives them from each
                // value, unlike UpdateFuelDetails, which fixes 18 and 2.
                cSqlParam[3] = new SqlParameter("@DistTotal", System.Data.SqlDbType.Decimal);
                cSqlParam[3].Value = vTotalDist;
                cSqlParam[4] = new SqlParameter("@DistFrom", System.Data.SqlDbType.NVarChar);
                cSqlParam[4].Value = vFromDist;
                cSqlParam[5] = new SqlParameter("@DistTo", System.Data.SqlDbType.NVarChar);
                cSqlParam[5].Value = vToDist;
                cSqlParam[6] = new SqlParameter("@Amt", System.Data.SqlDbType.Decimal);
                cSqlParam[6].Value = vAmount;
                cSqlParam[7] = new SqlParameter("@TravelType", System.Data.SqlDbType.Int);
                cSqlParam[7].Value = vTravelType;
                cSqlParam[8] = new SqlParameter("@carId", System.Data.SqlDbType.BigInt);
                cSqlParam[8].Value = vCarId;
                cSqlParam[9] = new SqlParameter("@ExpFuelReqMastId", System.Data.SqlDbType.BigInt);
                cSqlParam[9].Value = vExpReqMastId;
                cSqlParam[10] = new SqlParameter("@Flag", System.Data.SqlDbType.Int);
                cSqlParam[10].Value = vFlag;
                // Typed Date, so the time of vFuelDate is not kept; the name @FeulDate must match
                // the procedure's parameter exactly as spelled.
                cSqlParam[11] = new SqlParameter("@FeulDate", System.Data.SqlDbType.Date);
                cSqlParam[11].Value = vFuelDate;
                cSqlParam[12] = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar);
                cSqlParam[12].Value = vFileName;

                // Convert.ToInt32 turns a null result into 0 and throws on DBNull or a value
                // beyond int range, which the catch also turns into 0; only cErrorFlag tells a
                // failure from a real 0.
                return Convert.ToInt32(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_AddFuelItemDetails :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns the stored file name for a fuel item.
        /// </summary>
        public string GetFuelItmFileNameById(int vFuelDetId)
        {
            // Convert.ToString maps both a null result and DBNull to an empty string, and the
            // catch also returns one, so only cErrorFlag tells a missing item from a failed call.
            try
            {
                ClearErrors();
                string cStoreName = "sp_GetFuelItmFileNameById";
                SqlParameter[] cSqlParam = new SqlParameter[1];

                cSqlParam[0] = new SqlParameter("@FuelDetId", System.Data.SqlDbType.BigInt);
                cSqlParam[0].Value = vFuelDetId;

                return Convert.ToString(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelItmFileNameById :" + ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Reads the amount sp_GetFuelDetOldAmtById returns for fuel item vFuelDetId as a double.
        /// </summary>
        public double GetFuelItemDetOldAmtById(int vFuelDetId)
        {
            try
            {
                ClearErrors();
                string cStoreName = "sp_GetFuelDetOldAmtById";
                SqlParameter[] cSqlParam = new SqlParameter[1];

                cSqlParam[0] = new SqlParameter("@FuelDetId", System.Data.SqlDbType.BigInt);
                cSqlParam[0].Value = vFuelDetId;

                return Convert.ToDouble(ocSql.ExecuteScalar(ocSql.connString(), CommandType.StoredProcedure, cStoreName, cSqlParam));

            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetFuelItemDetOldAmtById :" + ex.Message;
                return 0;
            }
        }



        #endregion

    }


}
