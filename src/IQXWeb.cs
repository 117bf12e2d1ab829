/*
 * Reads shift in and out times for the branches given as XML and a date range, builds a JSON list
 * of shifts, posts it to a web endpoint, and then marks each sent shift as uploaded.
 * UploadEmpIQXWebShift drives the path: CreateTable resets tblIqxEmpShift, GetShiftJson fills the
 * JSON and that table using GetShiftData and GetIQXShiftId, GetLengthOfArr counts the shifts,
 * StoreIQXWebLog records the request and the reply around UploadShifts, and UpdateIQXWebUploadFlag
 * marks each table row. Errors pass through the shared vErrorFlag and vErrorLog: most helpers
 * clear them on entry and set them on failure, so every result is checked straight after its call.
 * tblIqxEmpShift is the instance state that links the JSON built early on to the flag updates at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;

using Jayrock.Json;

namespace BeldeRix
{
    public class IQXWeb
    {
        /// <summary>
        /// Error text is passed here only from UploadEmpIQXWebShift, UploadShifts and
        /// GetLengthOfArr. The other helpers leave reporting to their callers.
        /// </summary>
        private ErrorHandler.ErrorHandlerClass ObjError = new ErrorHandler.ErrorHandlerClass();

        /// <summary>
        /// This is set in a helper's catch block and cleared by ClearErrors at the start of most
        /// helpers, so a flag left by one call is wiped by the next. GetShiftJson, GetIQXShiftId
        /// and CreateTable do not clear it.
        /// </summary>
        private bool vErrorFlag;
        private string vErrorLog;
        private int vAccountId;
        private Core.ClsSQLHelper objSQL;
        string responseStr = string.Empty;

        /// <summary>
        /// This holds the last reply body for the life of the instance and is what UploadShifts
        /// returns. It is overwritten only on a 200 reply.
        /// </summary>
        public string resjson = String.Empty;

        /// <summary>
        /// GetShiftJson replaces this with a new Attendance for each row it reads.
        /// </summary>
        Attendance objatt = null;
        /// <summary>
        /// This is null until CreateTable runs. GetShiftJson clears it and adds one row per shift
        /// put into the JSON, and UploadEmpIQXWebShift walks it after the post to flag those
        /// shifts.
        /// </summary>
        DataTable tblIqxEmpShift = null;

        /// <summary>
        /// Both helpers are built for the same account id, and every query in this class goes
        /// through objSQL.
        /// </summary>
        public IQXWeb(int AccountId)
        {
            vAccountId = AccountId;
            objSQL = new Core.ClsSQLHelper(vAccountId);
            objatt = new Attendance(vAccountId);
        }

        /// <summary>
        /// Jayrock exports a Dictionary as a JSON object and a List as an array, which is how
        /// GetShiftJson produces {"shifts":[...]}.
        /// </summary>
        private String giveJson(Object convertme)
        {
            return Jayrock.Json.Conversion.JsonConvert.ExportToString(convertme);
        }

        /// <summary>
        /// Identifies if any Error Sensed
        /// </summary>
        /// <returns>Return ErrorFlag</returns>
        public bool ErrorFlag
        {
            set { vErrorFlag = value; }
            get { return vErrorFlag; }
        }

        /// <summary>
        /// Returns Error Log
        /// </summary>
        /// <returns>Return ErrorLog</returns>
        public string ErrorLog
        {
            set { vErrorLog = value; }
            get { return vErrorLog; }
        }

        /// <summary>
        ///  Clears Existing Errors
        /// </summary> 
        public void ClearErrors()
        {
            vErrorFlag = false;
            vErrorLog = String.Empty;
        }

        /// <summary>
        /// Returns true both when shifts were posted and when none were found. Any step that fails
        /// with its flag set throws into the catch, which returns false with the message prefixed
        /// twice, for example "UploadEmpIQXWebShift :GetShiftJson :..." after a failed JSON build.
        /// </summary>
        public bool UploadEmpIQXWebShift(String vBranch, DateTime vFromDate, DateTime vToDate)
        {
            try
            {
                ClearErrors();
                // CreateTable must run before GetShiftJson, which clears tblIqxEmpShift and would
                // otherwise fail on a null table.
                CreateTable();
                string vShiftJson = GetShiftJson(vBranch, vFromDate, vToDate);
                if (vShiftJson == "")
                {
                    if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                }
                // GetLengthOfArr clears the flag first, so a zero here throws only if parsing
                // failed. A zero from an empty list such as {"shifts":[]} skips the post and still
                // returns true.
                int length = GetLengthOfArr(vShiftJson);

                if (length == 0)
                {
                    if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                }
                if (length > 0)
                {
                   // Type 3 is stored with the outgoing JSON and type 4 with the reply, and both
                   // are stored before any row is flagged.
                   bool StorelogRes = StoreIQXWebLog(3, vShiftJson, System.DateTime.Now);
                    if (StorelogRes == false)
                    {
                        if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                    }

                    // A missing IQXWebURL setting gives null, which makes request creation in
                    // UploadShifts throw, so the upload fails there.
                    string vUrl = System.Configuration.ConfigurationManager.AppSettings["IQXWebURL"];
                    // Returns null on failure and sets the error flag, which is rethrown before
                    // StoreIQXWebLog clears it, so no row is marked for a failed upload.
                    string UploadShiftsRes =  UploadShifts(vUrl, vShiftJson);
                    if (UploadShiftsRes == null)
                    {
                        if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                    }

                    // On a 2xx reply other than 200 this logs whatever resjson already held,
                    // because UploadShifts reads the body only on 200.
                    bool StorelogRes2 = StoreIQXWebLog(4, UploadShiftsRes, System.DateTime.Now);
                    if (StorelogRes2 == false)
                    {
                        if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                    }

                    #region Upadate Upload Status in DB

                    if (tblIqxEmpShift.Rows.Count > 0)
                    {
                        // A failed flag update is reported and skipped rather than thrown, so the
                        // loop keeps going and the method still returns true after partial
                        // marking.
                        foreach (DataRow dr in tblIqxEmpShift.Rows)
                        {
                            // ShiftId here is the id from GetIQXShiftId that was sent as
                            // shiftNumber, not the ShiftId column of the source row.
                            int vIQXWebShiftId = Convert.ToInt32(dr["ShiftId"]);
                            // Date is the out-time's day stored as yyyy-MM-dd text, which is
                            // parsed back for the call.
                            string vCurrDate = Convert.ToDateTime(dr["Date"]).ToString("yyyy-MM-dd");
                            bool IsUpdate = UpdateIQXWebUploadFlag(vIQXWebShiftId, Convert.ToDateTime(vCurrDate));
                            if (IsUpdate == false)
                            {
                                if (ErrorFlag == true)
                                {
                                    ObjError.GetErrorMessage("UpdateIQXWebUploadFlag:- " + ErrorLog, "IQXWeb");
                                }
                            }
                        }
                    }
                    #endregion
                }
                return true;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "UploadEmpIQXWebShift :" + Ex.Message;
                ObjError.GetErrorMessage("UploadEmpIQXWebShift :- " + ErrorLog, "IQXWeb");
                return false;
            }

           
        }

        /// <summary>
        /// Clears errors on entry and signals failure only through the flag and the return value,
        /// leaving it to the caller whether to report it.
        /// </summary>
        private bool UpdateIQXWebUploadFlag(int vIQXWebShiftId, DateTime vCurrDate)
        {
            try
            {
                ClearErrors();
                string SPName = "sp_UpdateIQXWebUploadFlag";
                SqlParameter[] Params = new SqlParameter[2];
                Params[0] = new SqlParameter("@IQXWebShiftId", SqlDbType.BigInt);
                Params[0].Value = vIQXWebShiftId;

                Params[1] = new SqlParameter("@Date", SqlDbType.DateTime);
                // The date is sent as yyyy-MM-dd text, so any time of day is dropped.
                Params[1].Value = vCurrDate.ToString("yyyy-MM-dd");

                objSQL.ExecuteNonQuery(objSQL.connString(), CommandType.StoredProcedure, SPName, Params);
                return true;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "UpdateIQXWebUploadFlag :" + Ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The type tells request logs from reply logs.
        /// </summary>
        private bool StoreIQXWebLog(int vType, string vJson, DateTime vCurrDate)
        {
            try
            {
                ClearErrors();
                string SPName = "sp_StoreIQXWebLog";
                SqlParameter[] Params = new SqlParameter[3];
                Params[0] = new SqlParameter("@Type", SqlDbType.Int);
                Params[0].Value = vType;

                Params[1] = new SqlParameter("@Json", SqlDbType.Text);
                Params[1].Value = vJson;

                Params[2] = new SqlParameter("@CreatedOn", SqlDbType.DateTime);
                // Formatting to whole seconds drops milliseconds: 14:05:09.734 is stored as
                // 14:05:09.
                Params[2].Value = vCurrDate.ToString("yyyy-MM-dd HH:mm:ss");


                objSQL.ExecuteNonQuery(objSQL.connString(), CommandType.StoredProcedure, SPName, Params);
                return true;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "StoreIQXWebLog :" + Ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Posts the JSON with Basic authentication and returns the reply body. On any exception,
        /// including the WebException that HttpWebRequest throws for a 4xx or 5xx status, it sets
        /// the flag, reports the error and returns null.
        /// </summary>
        public string UploadShifts(string vUrl, string vJosn)
        {
            try
            {
                ClearErrors();

                // ServicePointManager settings are static, so from this call on they apply to
                // every HttpWebRequest in the process, not just this upload. Requests are also
                // limited to TLS 1.2.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                System.Net.ServicePointManager.DefaultConnectionLimit = 1000;
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest WebReq = (HttpWebRequest)WebRequest.Create(vUrl);

                string username = "<username>";
                string password = "<password>";
                // Basic credentials are "user:password" encoded as ASCII and then Base64. ASCII
                // encoding turns any non-ASCII character into '?'.
                string svcCredentials = Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(username + ":" + password));
                WebReq.Headers.Add("Authorization", "Basic " + svcCredentials);
                WebReq.Accept = "application/json";
                WebReq.ContentType = "application/json; charset=utf-8";
                WebReq.Method = "POST";

               
                // Create POST data and convert it to a byte array.
                var data = Encoding.UTF8.GetBytes(vJosn);
                // ContentLength is the UTF-8 byte count, not the character count: a body of "é" is
                // 1 character but 2 bytes.
                WebReq.ContentLength = data.Length;

                // Get the request stream; it is closed even when the write throws.
                using (Stream datastream = WebReq.GetRequestStream())
                {
                    // Write the data to the request stream.
                    datastream.Write(data, 0, data.Length);

                    // Close the Stream object.
                    datastream.Close();
                }
                // GetResponse throws for error statuses, so only success codes reach the check
                // below.
                HttpWebResponse hwResp = (HttpWebResponse)WebReq.GetResponse();
                // Only a 200 reply is read. Any other 2xx leaves resjson unchanged, so the
                // previous reply, or an empty string on a fresh instance, is returned.
                if (hwResp.StatusCode == HttpStatusCode.OK)
                {
                    Stream resStream = hwResp.GetResponseStream();
                    responseStr = new StreamReader(resStream).ReadToEnd();
                    resjson = responseStr;
                    
                }
                // Closing the response also closes its stream and frees the connection.
                hwResp.Close();
                return resjson;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = " UploadShifts: " + Ex.Message;
                ObjError.GetErrorMessage("PostERROR :- " + ErrorLog, "268");
                return null;
            }
        }


        /// <summary>
        /// Accepts a certificate only when the platform found no policy errors, so an untrusted
        /// chain or a name mismatch fails the request inside UploadShifts.
        /// </summary>
        internal bool ValidateServerCertificate(object sender, X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns the JSON text, or an empty string with the flag set on failure. tblIqxEmpShift
        /// gets exactly one row per entry in the shifts array, which keeps the later flag updates
        /// in step with what was sent.
        /// </summary>
        private string GetShiftJson(String vBranch, DateTime vFromDate, DateTime vToDate)
        {
            try
            {
                tblIqxEmpShift.Rows.Clear();

                DataTable tblShiftData = GetShiftData(vBranch, vFromDate, vToDate);
                if (tblShiftData == null)
                {
                    if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }
                }

                Dictionary<string, Object> dataDic;
                List<object> myShift = new List<object>();

                // GetShiftData's columns are untyped, so each value arrives as text and Convert
                // parses it back here. A null in-time or out-time makes Convert.ToDateTime throw
                // and fails the whole build.
                foreach (DataRow dr in tblShiftData.Rows)
                {
                    int vId = Convert.ToInt32(dr["Id"]);
                    int vEmpId = Convert.ToInt32(dr["EmpId"]);
                    int vShiftId = Convert.ToInt32(dr["ShiftId"]);
                    // Times are formatted to the minute, so 17:29:45 is sent as 17:29.
                    string vInTime = Convert.ToDateTime(dr["RInTime"]).ToString("yyyy-MM-dd HH:mm");
                    string vOutTime = Convert.ToDateTime(dr["ROutTime"]).ToString("yyyy-MM-dd HH:mm");
                    // The shift's day comes from the out-time, so a shift from 22:00 to 06:00 the
                    // next morning is filed under the later day, and its break and IQX id are
                    // looked up for that day.
                    string vCurDate = Convert.ToDateTime(dr["ROutTime"]).ToString("yyyy-MM-dd");
                    int vBranchId = Convert.ToInt32(dr["BranchId"]);
                    String vBranchName = Convert.ToString(dr["BranchName"]);
                    String vEmpCode = Convert.ToString(dr["EmpCode"]);

                    objatt = new Attendance(vAccountId);
                    int BreakInMin = objatt.GetEmpBreakHoursByDate(vAccountId, vEmpId, Convert.ToDateTime(vCurDate), vBranchId);
                    // A zero from a failed lookup has the flag set and aborts the whole build on
                    // the next line. A zero from a successful lookup only leaves this row out.
                    int vIQXShiftId = GetIQXShiftId(vEmpId, Convert.ToDateTime(vCurDate));
                    if (ErrorFlag == true) { throw new System.Exception(ErrorLog); }

                    if (vIQXShiftId != 0)
                    {
                        // Rows whose in-time or out-time falls on the sentinel day checked here
                        // are left out of both the JSON and tblIqxEmpShift, so they are never
                        // flagged as uploaded.
                        if (Convert.ToDateTime(vInTime).ToString("yyyy-MM-dd") != Convert.ToDateTime("1900-01-01").ToString("yyyy-MM-dd"))
                        {
                            if (Convert.ToDateTime(vOutTime).ToString("yyyy-MM-dd") != Convert.ToDateTime("1900-01-01").ToString("yyyy-MM-dd"))
                            {
                                tblIqxEmpShift.Rows.Add(vEmpId, vIQXShiftId, vCurDate);

                                dataDic = new Dictionary<string, Object>();
                                dataDic.Add("shiftNumber", vIQXShiftId);
                                dataDic.Add("startTime", vInTime);
                                dataDic.Add("endTime", vOutTime);
                                // The value from GetEmpBreakHoursByDate goes out as "break"
                                // unchanged.
                                dataDic.Add("break", BreakInMin);
                                myShift.Add(dataDic);
                            }
                        }
                    }
                }

                Dictionary<string, Object> maindataDic = new Dictionary<string, Object>();
                maindataDic.Add("shifts", myShift);
                return giveJson(maindataDic);
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "GetShiftJson :" + Ex.Message;
                return "";
            }
            
        }


        /// <summary>
        /// Returns the rows copied from the stored procedure's reader, or null with the flag set.
        /// The connection is closed in finally whether or not reading succeeded.
        /// </summary>
        private DataTable GetShiftData(String vBranch, DateTime vFromDate, DateTime vToDate)
        {
            SqlConnection Conn = null;
            try
            {

                ClearErrors();

                DataTable tblData = new DataTable();
                tblData.Columns.Add("Id");
                tblData.Columns.Add("EmpId");
                tblData.Columns.Add("ShiftId");
                tblData.Columns.Add("RInTime");
                tblData.Columns.Add("ROutTime");
                tblData.Columns.Add("BranchId");
                tblData.Columns.Add("ShiftDate");
                tblData.Columns.Add("BranchName");
                tblData.Columns.Add("EmpCode");
                
                string SPName = "sp_GetShiftDataForIQXWeb";
                SqlParameter[] Params = new SqlParameter[3];
                // The branch argument is sent as an Xml parameter, so it must be well-formed XML
                // text.
                Params[0] = new SqlParameter("@vBranchId", SqlDbType.Xml);
                Params[0].Value = vBranch;

                Params[1] = new SqlParameter("@FromDate", SqlDbType.DateTime);
                Params[1].Value = vFromDate;
                
                Params[2] = new SqlParameter("@ToDate", SqlDbType.DateTime);
                Params[2].Value = vToDate;

                Conn = objSQL.OpenDatabaseConnection();
                SqlDataReader dr = objSQL.ExecuteReader(Conn, CommandType.StoredProcedure, SPName, Params);

                while (dr.Read())
                {
                    // Values are added by position, so this order must match the column order
                    // above. Reader names such as EmployeeId, Branch_Id and date land in EmpId,
                    // BranchId and ShiftDate.
                    tblData.Rows.Add(dr["Id"], dr["EmployeeId"], dr["ShiftId"], dr["RInTime"], dr["ROutTime"], dr["Branch_Id"], dr["date"], dr["Branch_Name"], dr["Emp_Code"]);
                }
                dr.Close();

                return tblData;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "db_GetShiftData :-" + Ex.Message;
                return null;
            }
            finally
            {
                objSQL.CloseDatabaseConncetion(Conn);
            }

        }

        /// <summary>
        /// Replaces any earlier table so that rows from a previous upload are not carried over. It
        /// always returns true.
        /// </summary>
        private bool CreateTable()
        {
            tblIqxEmpShift = new DataTable();

            tblIqxEmpShift.Columns.Add("EmpId");
            tblIqxEmpShift.Columns.Add("ShiftId");
            tblIqxEmpShift.Columns.Add("Date");

            return true;
        }

        /// <summary>
        /// Does not clear errors. It returns 0 with the flag set on failure, and a null scalar also
        /// converts to 0 without setting the flag.
        /// </summary>
        private int GetIQXShiftId(int vEmpId, DateTime vShiftDate)
        {
            try
            {
                string SPName = "sp_GetIQXSIdByEmpIdAndDate";
                SqlParameter[] Params = new SqlParameter[2];
                Params[0] = new SqlParameter("@EmpId", SqlDbType.BigInt);
                Params[0].Value = vEmpId;

                Params[1] = new SqlParameter("@ShiftDate", SqlDbType.DateTime);
                // The date is sent as yyyy-MM-dd text, so the lookup ignores the time of day.
                Params[1].Value = vShiftDate.ToString("yyyy-MM-dd");

                return Convert.ToInt32(objSQL.ExecuteScalar(objSQL.connString(), CommandType.StoredProcedure, SPName, Params));
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "db_GetIQXShiftId :-" + Ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 without setting the flag when the JSON has no "shifts" key, and 0 with the
        /// flag set when parsing fails.
        /// </summary>
        private int GetLengthOfArr(String vJson)
        {
            try
            {

                ClearErrors();
                int jsonlength = 0;
                JsonObject jObject = Jayrock.Json.Conversion.JsonConvert.Import<JsonObject>(vJson);
                if (jObject.Contains("shifts"))
                {
                    // The shifts value is turned back into text and imported again as a JsonArray
                    // only to read its Length.
                    JsonArray jaShifts = Jayrock.Json.Conversion.JsonConvert.Import<JsonArray>(Convert.ToString(jObject["shifts"]));
                    jsonlength = jaShifts.Length;
                }
                return jsonlength;
            }
            catch (System.Exception Ex)
            {
                vErrorFlag = true;
                vErrorLog = "GetLengthOfArr: " + Ex.Message;
                ObjError.GetErrorMessage("GetLengthOfArr :- " + ErrorLog, "268");
                return 0;
            }
        }

    }
}
