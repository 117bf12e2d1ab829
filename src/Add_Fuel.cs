/*
 * Handles fuel and related expense requests for one account. It parses a JSON request, works out
 * which workflow step it stands for, and writes the master and item rows through ExpDataHelper,
 * copying attachments and raising notifications through Add_Exp. AddFuel calls setExpJson, which
 * reads FuelId, Type, Date, Notes and Flag, refuses requests that are finished or already acted on
 * at the caller's approver level, and then dispatches to Pending, Correction, Approve or Decline.
 * Public methods catch their own exceptions and report failure through the shared
 * ErrorFlag/ErrorLog pair, returning "" or false, so callers must check ErrorLog rather than
 * catch. A separate group stores, updates and exports fuel categories as an XML file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Validations;
using CheckACL;
using ACLI;
using Common;
using Jayrock.Json.Conversion;
using Jayrock.Json; 
using System.Xml ;
using Notifications;
using System.IO;
using System.Globalization;

namespace BeldeRix
{
    /// <summary>
    /// One instance serves one account id, given to the constructor and shared by every helper it
    /// creates. The error fields and the public Date and Notes fields are overwritten on each call,
    /// so after a call they hold only that call's values.
    /// </summary>
    public class Add_Fuel
    {
        CommonValidate ocCommValid;
        private clsComman ocCommon = null;
        CheckACL.ACLCheck ocACLclass;
        ACLI.Acl ocACL;

        private int cKeyCode = 1207;
        private int cAccountId;
        /// <summary>
        /// Used when a JSON "Date" value is an empty string; 1 January 1900 then acts as the "no
        /// date" value for both the master date and item dates.
        /// </summary>
        private DateTime vDefaultDate = new DateTime(1900, 1, 1);
        /// <summary>
        /// Set together with cErrorLog by every catch block below, and reset by ClearErrors. Each
        /// level prefixes its own name, so a failure inside Pending reached through AddFuel reads
        /// "AddFuel :-setExpJson :-setExpJson :Pending :&lt;message&gt;".
        /// </summary>
        private bool cErrorFlag;
        private string cErrorLog;
        public int cIsSet;
        public int cIsRequest;

        /// <summary>
        /// Data helper for all reads and writes. Its own ErrorFlag/ErrorLog are checked after calls
        /// whose zero, empty or false result can also be a legitimate value.
        /// </summary>
        private ExpDataHelper ocFuel;
        /// <summary>
        /// Builds notification mail bodies and stores notifications; also provides the static
        /// IsWithinFolder check applied to attachment paths.
        /// </summary>
        Add_Exp objAdd_Exp;

        private string cMode;
        /// <summary>
        /// Passed unchanged to UpdateExpFuelReqStatusType in Correction; it stays 0 unless a caller
        /// sets ACLAccess beforehand.
        /// </summary>
        private int vACLAccess = 0;
        public int KeyCode
        {
            get { return cKeyCode; }
            set { cKeyCode = value; }
        }
        public string Mode
        {
            get { return cMode; }
            set { cMode = value; }
        }

        public int IsSet
        {
            get { return cIsSet; }
            set { cIsSet = value; }
        }

        public int IsRequest
        {
            get { return cIsRequest; }
            set { cIsRequest = value; }
        }
        /// <summary>
        /// Called at the start of most public methods so a failure left over from an earlier call
        /// does not look like a failure of the current one.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }
        public int FuelCat;
        public int CarId;
        public int FuelId;
        /// <summary>
        /// Assigned by setExpJson from the request JSON and then passed down as an argument, so
        /// after a call it holds the last parsed request date.
        /// </summary>
        public DateTime Date;
        public string VehName;
        public int VehType;
        public int Category;
        public int PaymentMethod;
        /// <summary>
        /// Like Date, this is filled by setExpJson; a missing "Notes" key leaves the value from the
        /// previous call in place.
        /// </summary>
        public string Notes;
        public int IsBillable;
        public string Doc;
        public double Amt;
        public int DFlag;
        public string DFrom;
        public string DTo;
        public double TotalDist;
        public string MakeModel;
        public string CarReg;
        public int TravelType;

        public int ACLAccess
        {
            get { return vACLAccess; }
            set { vACLAccess = value; }
        }

 
        /// <summary>
        /// All helpers are built with the same AccountId. ocCommon is used for the approval-flow
        /// lookup, ocFuel for persistence and objAdd_Exp for notifications and path checks.
        /// </summary>
        public Add_Fuel(int AccountId)
        {
            cAccountId = AccountId;
            ocCommValid = new CommonValidate();
            ocCommon = new clsComman(AccountId);
            ocACLclass = new CheckACL.ACLCheck(AccountId);
            ocACL = new ACLI.Acl(AccountId);
            ocFuel = new ExpDataHelper(AccountId); 
            objAdd_Exp = new Add_Exp(AccountId);
        }

        ////Add Notification 
        public bool AddPendingNotification(int pEmpId, int pUserId, int FuelExpId, int vReqType, DateTime vDate, decimal vTotalAmount, int vAppWebFlag, int vExpReqId)
        {
            // Chooses which approvers to notify and stores one notification per approver. If the
            // requester submits (pEmpId == pUserId), the highest Priority value in the approver
            // list is chosen; otherwise it is the acting user's priority minus one. Example: with
            // approvers at priorities 1, 2 and 3, a submission notifies priority 3, and an action
            // by the priority-3 user notifies priority 2. Failures are thrown rather than stored,
            // so the caller's catch records them; otherwise true is returned.
            DataTable dtApproverList = ocFuel.GetApproverEmpList(pEmpId, vReqType);
            // A null table means the helper failed; its error text becomes the exception message.
            if (dtApproverList == null) { throw new Exception(ocFuel.ErrorLog); }
            DataRow[] drApproverList = null;
            int vApproverPriority = 0;
            if (pEmpId == pUserId)
            {
                // Gets the distinct Priority values and sorts them descending, so the first row
                // holds the maximum. If the approver list is empty, vApproverPriority stays 0.
                DataView dvSortView = new DataView(dtApproverList);
                DataTable dtgetpriority = dvSortView.ToTable(true, "Priority");
                DataView dvPriority = dtgetpriority.DefaultView;
                dvPriority.Sort = "Priority DESC";
                DataTable sorttab = dvPriority.ToTable();
                foreach (DataRow dr in sorttab.Rows)
                {
                    vApproverPriority = Convert.ToInt32(dr["Priority"]);
                    break;
                }
                // Every approver sharing the chosen priority is selected, so a level with several
                // employees gets several notifications.
                drApproverList = dtApproverList.Select("Priority='" + vApproverPriority + "'");

            }
            else
            {
                int pUserPriority = 0;
                // If the acting user is not in the approver list, pUserPriority stays 0. The
                // target becomes -1, so only rows with Priority -1 are notified, and true is still
                // returned.
                DataRow[] drUserDet = dtApproverList.Select("EmployeeID='" + pUserId + "'");
                if (drUserDet.Length > 0)
                {
                    foreach (DataRow drdet in drUserDet)
                    {
                        // If the user appears more than once, the priority of the last matching
                        // row is used.
                        pUserPriority = Convert.ToInt32(drdet["Priority"]);
                    }
                }
                vApproverPriority = pUserPriority - 1;
                drApproverList = dtApproverList.Select("Priority='" + vApproverPriority + "'");
            }
            // Maps the numeric request type to a display label. An unrecognised type leaves the
            // label empty, so the heading reads "New  request".
            string vRequestType = "";
            if (vReqType == Convert.ToInt32(ExpFuelEnum.ReqType.Expense))
            {
                vRequestType = "Expense";
            }
            else if (vReqType == Convert.ToInt32(ExpFuelEnum.ReqType.Fuel ))
            {
                vRequestType = "Fuel";
            }
            else if (vReqType == Convert.ToInt32(ExpFuelEnum.ReqType.PettyCash))
            {
                vRequestType = "Petty Cash";
            }
            else if (vReqType == Convert.ToInt32(ExpFuelEnum.ReqType.BpNumber ))
            {
                vRequestType = "BP Number";
            }

            string pEmpname = "";
            string vReqdate = "";

            // Takes the employee name and request date text from the stored request; with several
            // rows the last one wins, and with none both stay empty.
            DataTable dturl = ocFuel.GetFuelDetails(FuelExpId);
            foreach (DataRow dr in dturl.Rows)
            {
                pEmpname = Convert.ToString(dr["EmpName"]);
                vReqdate = Convert.ToString(dr["Date"]);
            }

            ///Notifications Part
            int vPriority = 0;
            string Notitext = "New " + vRequestType + " request";
          
            // The body is built once from the caller's date and total and shared by every approver
            // notification below.
            string MailBody = objAdd_Exp.NotiMailBody(vRequestType, vDate, vReqType, vTotalAmount, Convert.ToInt32(NotifyTypes.New_request));

            foreach (DataRow dr in drApproverList)
            {
                int pEmpId1 = Convert.ToInt32(dr["EmployeeID"]);
                string vEmail1 = Convert.ToString(dr["Email"]);
                // Status 0 is passed here, unlike the Approved status used in Approve. FuelExpId
                // and vExpReqId can differ: Correction passes the id returned by the status update
                // and the original request id.
                bool Res = objAdd_Exp.AddNotification(FuelExpId, pUserId, pEmpId1, pEmpname, vReqdate, 0, vRequestType, vEmail1, Notitext, MailBody,vAppWebFlag,vExpReqId,vReqType);
                if (!Res) { throw new Exception(objAdd_Exp.ErrorLog); }
            }
            return true;
        }

        /// <summary>
        /// Deletes a request through the helper and reports the result through the error fields
        /// instead of throwing.
        /// </summary>
        public bool DeleteFuel(int pExpReqId)
        {
            try
            {
                ClearErrors();
                bool vRes = ocFuel.DelFuelRequest(pExpReqId);
                // A false result counts as failure only when the helper also raised its ErrorFlag;
                // otherwise the method still returns true.
                if (!vRes)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteFuel  : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reworks an existing request. It parses every item into a staging table, logs the current
        /// details, updates the master status, writes each item and copies its attachment, then
        /// stores the recomputed total. It notifies approvers when pFlag is Pending. Returns JSON
        /// with the master id and the id of the last item written, or "" on failure.
        /// </summary>
        public string Correction(JsonObject jobval, int FuelId,DateTime Date, string Notes, int pUserId, int pEmpId, int pFlag, int vType, string vTempPath, string vFilePath, int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                // Staging table with untyped columns; values go in as parsed and are converted
                // back in the second loop. Because all items are parsed first, a malformed item
                // aborts the call before StoreFuelDetailsLog or any other write happens.
                DataTable tab = new DataTable();
                tab.Columns.Add("FuelDetId");
                tab.Columns.Add("Category");
                tab.Columns.Add("DistFlag");
                tab.Columns.Add("DFrom");
                tab.Columns.Add("DTo");
                tab.Columns.Add("DTotal");
                tab.Columns.Add("Amt");
                tab.Columns.Add("TravelType");
                tab.Columns.Add("Car_id");
                tab.Columns.Add("Flag");
                tab.Columns.Add("FileName");
                tab.Columns.Add("FuelDate");
                // FileStatus exists only in this method; Pending's table has no such column.
                tab.Columns.Add("FileStatus");

                if (jobval.Contains("Items"))
                {
                    // The "Items" value is turned back into JSON text and re-imported as a
                    // JsonArray, so it must serialise to an array.
                    string strlistout = (jobval["Items"]).ToString() == null ? "" : (jobval["Items"]).ToString();
                    JsonArray jaItems = Jayrock.Json.Conversion.JsonConvert.Import<JsonArray>(strlistout);

                    // Each element is cast to JsonObject by the foreach, so a non-object element
                    // throws and aborts the whole correction.
                    foreach (JsonObject item in jaItems)
                    {
                        // Defaults for absent keys: 0 for numbers, empty for Doc and "0" for the
                        // distance endpoints.
                        int FuelDetId = 0; int vCategory = 0; string vDoc = ""; double vAmt = 0; int vDistFlag = 0;
                        string vDFrom = "0"; string vDTo = "0"; double vDTotal = 0;
                        int vTravelType = 0; int vCarId = 0;
                        int vItemFlag = 0; int vFileStatus = 0;
                        DateTime vDate = new DateTime(1900, 1, 1);

                        if (item.Contains("FuelDetId"))
                        {
                            FuelDetId = (item["FuelDetId"]).ToString() == null ? 0 : Convert.ToInt32((item["FuelDetId"]).ToString());
                        }
                        if (item.Contains("Category"))
                        {
                            vCategory = (item["Category"]).ToString() == null ? 0 : Convert.ToInt32((item["Category"]).ToString());
                        }
                        if (item.Contains("Doc"))
                        {
                            vDoc = (item["Doc"]).ToString() == null ? "" : (item["Doc"]).ToString();
                        }
                        if (item.Contains("Amt"))
                        {
                            vAmt = (item["Amt"]).ToString() == null ? 0 : Convert.ToDouble((item["Amt"]).ToString());
                        }
                        if (item.Contains("DistFlag"))
                        {
                            vDistFlag = (item["DistFlag"]).ToString() == null ? 0 : Convert.ToInt32((item["DistFlag"]).ToString());
                        }
                        // A present "DFrom" key keeps its text as given, while an absent key
                        // leaves the "0" default.
                        if (item.Contains("DFrom"))
                        {
                            vDFrom = (item["DFrom"]).ToString() == null ? "" : (item["DFrom"]).ToString();
                        }
                        if (item.Contains("DTo"))
                        {
                            vDTo = (item["DTo"]).ToString() == null ? "" : (item["DTo"]).ToString();
                        }
                        if (item.Contains("DTotal"))
                        {
                            vDTotal = (item["DTotal"]).ToString() == null ? 0 : Convert.ToDouble((item["DTotal"]).ToString());
                        }
                        if (item.Contains("TravelType"))
                        {
                            vTravelType = (item["TravelType"]).ToString() == null ? 0 : Convert.ToInt32((item["TravelType"]).ToString());
                        }
                        if (item.Contains("Car_id"))
                        {
                            vCarId = (item["Car_id"]).ToString() == null ? 0 : Convert.ToInt32((item["Car_id"]).ToString());
                        }
                        if (item.Contains("Flag"))
                        {
                            vItemFlag = (item["Flag"]).ToString() == null ? 0 : Convert.ToInt32((item["Flag"]).ToString());
                        }
                        if (item.Contains("Date"))
                        {
                            // An empty string maps to vDefaultDate; any other text goes through
                            // Convert.ToDateTime, which parses with the current culture and throws
                            // on unparseable text.
                            vDate = ((item["Date"]).ToString() == "") ? vDefaultDate : Convert.ToDateTime((item["Date"]).ToString());
                        }
                        if (item.Contains("FileStatus"))
                        {
                            vFileStatus = (item["FileStatus"]).ToString() == null ? 0 : Convert.ToInt32((item["FileStatus"]).ToString());
                        }

                        // Values must follow the column order above: vDoc lands in FileName, vDate
                        // in FuelDate and vFileStatus last.
                        tab.Rows.Add(FuelDetId, vCategory, vDistFlag, vDFrom, vDTo, vDTotal, vAmt, vTravelType, vCarId, vItemFlag, vDoc, vDate, vFileStatus);
                    }


                }

                // Logs the current details before anything is changed, so the state before the
                // correction is kept.
                bool Ok = ocFuel.StoreFuelDetailsLog(FuelId, pUserId);
                if (!Ok) { throw new Exception(ocFuel.ErrorLog); }

                // Updates the master row's status, date and notes and returns its id. The amount
                // is zero here because the real total is written later by UpdateTotalAmtById. A 0
                // result without a helper error is not treated as failure and the items are then
                // written against id 0.
                int vExpFuelMastId = ocFuel.UpdateExpFuelReqStatusType(FuelId, vACLAccess, vType, Date, pUserId, pUserId, Notes, decimal.Zero);
                if (vExpFuelMastId == 0) { if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); } }

                int vExpFuelDetdId = 0;
                double vAmt1 = 0;
                if (tab.Rows.Count > 0)
                {
                    foreach (DataRow dr in tab.Rows)
                    {
                        string vCurrFileName = "";
                        // Second pass: each staged value is converted back from its string form;
                        // the conversions cannot fail on values the first pass produced.
                        int FuelDetId = Convert.ToInt32(dr["FuelDetId"].ToString());
                        int vCategory = Convert.ToInt32(dr["Category"].ToString());
                        string vDoc = dr["FileName"].ToString();
                        double vAmt = Convert.ToDouble(dr["Amt"].ToString());
                        int vDistFlag = Convert.ToInt32(dr["DistFlag"].ToString());
                        string vDFrom = dr["DFrom"].ToString();
                        string vDTo = dr["DTo"].ToString();
                        double vDTotal = Convert.ToDouble(dr["DTotal"].ToString());
                        int vCarId = Convert.ToInt32(dr["Car_id"].ToString());
                        int vTravelType = Convert.ToInt32(dr["TravelType"].ToString());
                        int vItemFlag = Convert.ToInt32(dr["Flag"].ToString());
                        int vFileStatus = Convert.ToInt32(dr["FileStatus"].ToString());
                        DateTime vDate = Convert.ToDateTime(dr["FuelDate"].ToString());

                        // The total skips items flagged for deletion. Example: items of 100, 40
                        // (Flag Delete) and 60 give vAmt1 = 160.
                        if (vItemFlag != Convert.ToInt32(EFlag.Delete))
                        {
                            vAmt1 = vAmt1 + vAmt;
                        }

                        #region FileGeneration
                        //Attachment insertion
                        if (vDoc != "")
                        {
                            string vExtension = Path.GetExtension(vDoc);
                            // Attachments are stored per account and employee. For example,
                            // vFilePath "D:\Files", account 12, employee 34 and Doc "r.jpg" give
                            // "D:\Files\12\34\r.jpg". The folder is created on first use.
                            string MainFolder = vFilePath + "\\" + cAccountId + "\\" + pEmpId;
                            if (!Directory.Exists(MainFolder))
                            {
                                Directory.CreateDirectory(MainFolder);
                            }
                            string vExpfilepath = MainFolder + "\\" + vDoc;
                            // The item is refused with an exception when Add_Exp.IsWithinFolder
                            // returns false for the combined path, so Doc cannot place a file
                            // outside MainFolder.
                            if (!Add_Exp.IsWithinFolder(MainFolder, vExpfilepath))
                            {
                                throw new Exception("Invalid file name : " + vDoc);
                            }
                            string vTempPath1 = string.Empty;
                            // The temporary source path gets the same check. If vTempPath is
                            // empty, vTempPath1 stays empty.
                            if (vTempPath != "")
                            {
                                vTempPath1 = vTempPath + "\\" + vDoc;
                                if (!Add_Exp.IsWithinFolder(vTempPath, vTempPath1))
                                {
                                    throw new Exception("Invalid file name : " + vDoc);
                                }

                            }
                            // Copies only when the destination does not exist yet, so an existing
                            // file with the same name is kept. With an empty vTempPath1, File.Copy
                            // throws and the correction stops.
                            if (!File.Exists(vExpfilepath))
                            {
                                File.Copy(vTempPath1, vExpfilepath, true);
                            }
                        }
                        #endregion

                        // For web app calls on existing items, the currently stored file name is
                        // read before AddFuelItemDetails overwrites the row. An empty name without
                        // a helper error just means no file is stored.
                        if (vAppWebFlag == Convert.ToInt32(AppWebFlag.WebApp))
                        {
                            if (FuelDetId > 0)
                            {
                                vCurrFileName = ocFuel.GetFuelItmFileNameById(FuelDetId);
                                if (vCurrFileName == "")
                                {
                                    if (ocFuel.ErrorFlag)
                                    {
                                        throw new Exception(ocFuel.ErrorLog);
                                    }
                                }
                            }
                        }

                        // Writes one item against the master id; FuelDetId 0 is passed for new
                        // items. Only the id from the last item survives into the JSON result.
                        vExpFuelDetdId = ocFuel.AddFuelItemDetails(FuelDetId, vCategory, vDistFlag, Convert.ToDecimal(vDTotal), vDFrom, vDTo, Convert.ToDecimal(vAmt), vTravelType, vCarId, vExpFuelMastId, vItemFlag,vDate,vDoc);
                        if (vExpFuelDetdId == 0)
                        {
                            if (ocFuel.ErrorFlag)
                            {
                                throw new Exception(ocFuel.ErrorLog);
                            }
                        }

                        // For web app calls, the earlier file name is written back onto the item
                        // unless FileStatus marks it Delete. An edit without a new upload
                        // therefore keeps its attachment.
                        if (vAppWebFlag == Convert.ToInt32(AppWebFlag.WebApp))
                        {
                            if (vExpFuelDetdId > 0)
                            {
                                if (vFileStatus != Convert.ToInt32(EFlag.Delete))
                                {
                                    if (vCurrFileName != "")
                                    {
                                        bool vRes = ocFuel.UpdateFuelFileName(vExpFuelDetdId, vCurrFileName);
                                        if (!vRes)
                                        {
                                            if (ocFuel.ErrorFlag)
                                            {
                                                throw new Exception(ocFuel.ErrorLog);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                }

                // Stores the total of the non-deleted items, after all items are written so it
                // matches them.
                bool vRes1 = ocFuel.UpdateTotalAmtById(vExpFuelMastId, Convert.ToDecimal(vAmt1), 0);
                if (!vRes1)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }

                }

                // Only the Pending flag triggers approver notifications. The new master id and the
                // original FuelId go in as the two request ids.
                if (pFlag == Convert.ToInt32(EFlag.Pending))
                {
                    bool vRes = AddPendingNotification(pEmpId, pUserId, vExpFuelMastId, vType, Date, Convert.ToDecimal(vAmt1), vAppWebFlag,FuelId);
                    if (!vRes)
                    {
                        if (ErrorFlag) { throw new Exception(ErrorLog); }
                    }
                }

                //GENERETING JSON RESULT
                Dictionary<string, object> vhash = new Dictionary<string, object>();
                vhash.Add("FuelMastId", vExpFuelMastId);
                // Holds the id from the last processed item, or 0 when Items was absent or empty.
                vhash.Add("FuelItemDetId", vExpFuelDetdId);
                return giveJson(vhash);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Correction :" + ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Records one approval step through AddFuelDetails, which returns the master id and an
        /// Access status. If that status is Approved, the requester is told the request is
        /// approved. Otherwise the approvers at the next lower priority are notified through
        /// AddPendingNotification. Returns JSON with FuelMastId, or "" on failure.
        /// </summary>
        public string Approve(DateTime Date, string Notes, int pUserId, int pEmpId, int pFlag, int vExpFuelReqMastId, int vType,int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                double vAmt = 0;
                // Stays -1 if AddFuelDetails returns no rows; that value then goes into the
                // notification calls and the result.
                int vFuelMastId = -1;
                int vSts = 0;
                DateTime vDate = new DateTime(1900, 1, 1);

                // Reads the request's fuel amount and date; with several rows the last row's
                // values are used.
                DataTable dtFuelAmt = ocFuel.GetFuelAmtById(vExpFuelReqMastId);
                if (dtFuelAmt == null)
                {
                    if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); }
                }
                foreach (DataRow dr in dtFuelAmt.Rows)
                {
                    vAmt = Convert.ToDouble(dr["FuelAmt"]);
                    vDate = Convert.ToDateTime(dr["FuelDate"]);
                }




                // vDate.Date drops the time part, so the lookup is for the whole day of the
                // request. The FuelAmt values of all returned rows are summed.
                DataTable dtApprovedFuelAmt = ocFuel.GetEmpFuelApproved(pEmpId, vDate.Date);
                if (dtApprovedFuelAmt == null)
                {
                    throw new Exception(ocFuel.ErrorLog);
                }
                double AppovedAmt = 0;
                foreach (DataRow dr in dtApprovedFuelAmt.Rows)
                {
                    AppovedAmt += Convert.ToDouble(dr["FuelAmt"]);
                }


                // Example: 250 already approved that day plus this request's 75 gives totalAmt
                // 325.
                double totalAmt = AppovedAmt + vAmt;

                // AddFuelDetails records this approver's action; the Id and Access columns of its
                // last row drive the branch below.
                DataTable dtApprove = ocFuel.AddFuelDetails(Date, Notes, pUserId, pFlag, pEmpId, vExpFuelReqMastId, vType);
                if (dtApprove == null)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }
                }
                foreach (DataRow dr in dtApprove.Rows)
                {
                    vFuelMastId = Convert.ToInt32(dr["Id"]);
                    vSts = Convert.ToInt32(dr["Access"]);
                }

                // An Approved access means the approval chain is complete, so the requester is
                // notified instead of another approver.
                if (vSts == Convert.ToInt32(EFlag.Approved))
                {
                    // Notification
                    string vEmpName = "";
                    string vReqDate = "";
                    DataTable dtdetails = ocFuel.GetFuelDetails(vFuelMastId);

                    foreach (DataRow dr in dtdetails.Rows)
                    {
                        vEmpName = Convert.ToString(dr["EmpName"]);
                        vReqDate = Convert.ToString(dr["Date"]);
                    }


                    string vRequestType = "";
                    if (vType == Convert.ToInt32(ExpFuelEnum.ReqType.Expense ))
                    {
                        vRequestType = "Expense";
                    }
                    else if (vType == Convert.ToInt32(ExpFuelEnum.ReqType.Fuel))
                    {
                        vRequestType = "Fuel";
                    }
                    else if (vType == Convert.ToInt32(ExpFuelEnum.ReqType.PettyCash))
                    {
                        vRequestType = "Petty Cash";
                    }
                    else if (vType == Convert.ToInt32(ExpFuelEnum.ReqType.BpNumber ))
                    {
                        vRequestType = "BP Number";
                    }

                    // The stored request date is formatted as dd/MM/yyyy and later parsed back
                    // with ParseExact for the mail body, so any stored time of day is dropped.
                    string vReqDt = ocFuel.GetExpFuelReqMastDateById(vFuelMastId).ToString("dd/MM/yyyy");
                    // The recipient is the requesting employee, looked up by pEmpId.
                    string vEmail = ocFuel.GetEmpEmailById(pEmpId);

                    string vNotiHead = "Approved " + vRequestType + " request";
                    string vNotiBody =  objAdd_Exp.NotiMailBody(vRequestType, DateTime.ParseExact(vReqDt, "dd/MM/yyyy", CultureInfo.CurrentCulture), vType, decimal.Zero, Convert.ToInt32(NotifyTypes.Approved));

                    // Unlike AddPendingNotification, status Approved is passed and the requester
                    // is the recipient. A false result is fatal only when Add_Exp raised its
                    // ErrorFlag.
                    bool Res = objAdd_Exp.AddNotification(vFuelMastId, pUserId, pEmpId, vEmpName, vReqDt, Convert.ToInt32(EFlag.Approved), vRequestType, vEmail, vNotiHead, vNotiBody, vAppWebFlag,vExpFuelReqMastId,vType);
                    if (!Res)
                    {
                        if (objAdd_Exp.ErrorFlag) { throw new Exception(objAdd_Exp.ErrorLog); }
                    }
                }
                else
                {
                    // A zero total counts as failure only when the helper raised its ErrorFlag;
                    // otherwise zero is passed on as the amount.
                    decimal vReqAmt = ocFuel.GetExpFuelReqTotalAmtById(vFuelMastId);
                    if (vReqAmt == decimal.Zero)
                    {
                        if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); }
                    }

                    // The same master id is used for both request-id parameters here.
                    bool vRes = AddPendingNotification(pEmpId, pUserId, vFuelMastId, vType, Date, vReqAmt, vAppWebFlag,vFuelMastId);// notification 
                    if (!vRes)
                    {
                        if (ErrorFlag) { throw new Exception(ErrorLog); }
                    }

                }


                Dictionary<string, object> vhash = new Dictionary<string, object>();
                vhash.Add("FuelMastId", vFuelMastId);
                return giveJson(vhash);     
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Approve :" + ex.Message;
                return "";
            }
        }
 
        /// <summary>
        /// Records a decline through AddFuelDetails with the given flag. No notification is sent.
        /// The returned JSON echoes the incoming request id rather than a value read back from the
        /// database.
        /// </summary>
        public string Decline(DateTime Date, string Notes, int pUserId, int pEmpId, int pFlag, int vExpFuelReqMastId, int vType) 
        {
            try
            {
                DataTable dtDecl = ocFuel.AddFuelDetails(Date, Notes, pUserId, pFlag, pEmpId, vExpFuelReqMastId, vType);
                if (dtDecl == null)
                {
                    if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); }
                }

                //GENERETING JSON RESULT
                Dictionary<string, object> vhash = new Dictionary<string, object>();
                vhash.Add("FuelMastId", vExpFuelReqMastId);
                return giveJson(vhash);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Decline :" + ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Saves a new or resubmitted request. Items are parsed into a staging table as in
        /// Correction but without FileStatus. AddFuelDetails then creates or updates the master row
        /// and returns its id and Access, the items and the total are written against that id, and
        /// notifications follow notifyFlag. Returns JSON with FuelMastId and the last
        /// FuelItemDetId.
        /// </summary>
        public string Pending(JsonObject jobval, DateTime Date, string Notes, int pUserId, int pEmpId, int pFlag, string vTempPath, string vFilePath, int notifyFlag, int vExpFuelReqMastId, int vtype,int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                // Same columns as in Correction minus FileStatus; the Rows.Add call below must
                // follow this order.
                DataTable tab = new DataTable();
                tab.Columns.Add("FuelDetId");
                tab.Columns.Add("Category");
                tab.Columns.Add("DistFlag");
                tab.Columns.Add("DFrom");
                tab.Columns.Add("DTo");
                tab.Columns.Add("DTotal");
                tab.Columns.Add("Amt");
                tab.Columns.Add("TravelType");
                tab.Columns.Add("Car_id");
                tab.Columns.Add("Flag");
                tab.Columns.Add("FileName");
                tab.Columns.Add("FuelDate");

                if (jobval.Contains("Items"))
                {
                    string strlistout = (jobval["Items"]).ToString() == null ? "" : (jobval["Items"]).ToString();
                    // Same round-trip import as in Correction: the Items value must serialise to a
                    // JSON array of objects.
                    JsonArray jaItems = Jayrock.Json.Conversion.JsonConvert.Import<JsonArray>(strlistout);


                    foreach (JsonObject item in jaItems)
                    {

                        int FuelDetId = 0; int vCategory = 0; string vDoc = ""; double vAmt = 0; int vDistFlag = 0;
                        string vDFrom = "0"; string vDTo = "0"; double vDTotal = 0;
                        int vTravelType = 0; int vCarId = 0;
                        int vItemFlag = 0;
                        DateTime vDate = new DateTime(1900, 1, 1);

                        if (item.Contains("FuelDetId"))
                        {
                            FuelDetId = (item["FuelDetId"]).ToString() == null ? 0 : Convert.ToInt32((item["FuelDetId"]).ToString());
                        }
                        if (item.Contains("Category"))
                        {
                            vCategory = (item["Category"]).ToString() == null ? 0 : Convert.ToInt32((item["Category"]).ToString());
                        }
                        if (item.Contains("Doc"))
                        {
                            vDoc = (item["Doc"]).ToString() == null ? "" : (item["Doc"]).ToString();
                        }
                        if (item.Contains("Amt"))
                        {
                            vAmt = (item["Amt"]).ToString() == null ? 0 : Convert.ToDouble((item["Amt"]).ToString());
                        }
                        if (item.Contains("DistFlag"))
                        {
                            vDistFlag = (item["DistFlag"]).ToString() == null ? 0 : Convert.ToInt32((item["DistFlag"]).ToString());
                        }
                        if (item.Contains("DFrom"))
                        {
                            vDFrom = (item["DFrom"]).ToString() == null ? "" : (item["DFrom"]).ToString();
                        }
                        if (item.Contains("DTo"))
                        {
                            vDTo = (item["DTo"]).ToString() == null ? "" : (item["DTo"]).ToString();
                        }
                        if (item.Contains("DTotal"))
                        {
                            vDTotal = (item["DTotal"]).ToString() == null ? 0 : Convert.ToDouble((item["DTotal"]).ToString());
                        }
                        if (item.Contains("TravelType"))
                        {
                            vTravelType = (item["TravelType"]).ToString() == null ? 0 : Convert.ToInt32((item["TravelType"]).ToString());
                        }
                        if (item.Contains("Car_id"))
                        {
                            vCarId = (item["Car_id"]).ToString() == null ? 0 : Convert.ToInt32((item["Car_id"]).ToString());
                        }
                        if (item.Contains("Flag"))
                        {
                            vItemFlag = (item["Flag"]).ToString() == null ? 0 : Convert.ToInt32((item["Flag"]).ToString());
                        }
                        if (item.Contains("Date"))
                        {
                            vDate = ((item["Date"]).ToString() == "") ? vDefaultDate : Convert.ToDateTime((item["Date"]).ToString());
                        }
                        tab.Rows.Add(FuelDetId, vCategory, vDistFlag, vDFrom, vDTo, vDTotal, vAmt, vTravelType, vCarId, vItemFlag, vDoc, vDate);
                    }


                }
                int vFuelMastId = -1;
                // The master row is written before any item, so items always have a valid master
                // id when AddFuelDetails succeeds.
                DataTable dtPen = ocFuel.AddFuelDetails(Date, Notes, pUserId, pFlag, pEmpId, vExpFuelReqMastId, vtype);
                if (dtPen == null)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }
                }
                // Holds the Access status returned with the master row. A resubmission uses it to
                // decide between an approved notice and approver notifications.
                int vFetchedAccess = 0;
                foreach (DataRow dr in dtPen.Rows)
                {
                    vFuelMastId = Convert.ToInt32(dr["Id"]);
                    vFetchedAccess = Convert.ToInt32(dr["Access"]);
                }
                // Running total of non-deleted items, written to the master row after the loop and
                // passed to the pending notifications.
                double vAmt1 = 0;
                int vExpFuelDetdId = 0;
                if (tab.Rows.Count > 0)
                {
                    foreach (DataRow dr in tab.Rows)
                    {
                        string vCurrFileName = "";
                        int FuelDetId = Convert.ToInt32(dr["FuelDetId"].ToString());
                        int vCategory = Convert.ToInt32(dr["Category"].ToString());
                        string vDoc = dr["FileName"].ToString();
                        double vAmt = Convert.ToDouble(dr["Amt"].ToString());
                        int vDistFlag = Convert.ToInt32(dr["DistFlag"].ToString());
                        string vDFrom = dr["DFrom"].ToString();
                        string vDTo = dr["DTo"].ToString();
                        double vDTotal = Convert.ToDouble(dr["DTotal"].ToString());
                        int vCarId = Convert.ToInt32(dr["Car_id"].ToString());
                        int vTravelType = Convert.ToInt32(dr["TravelType"].ToString());
                        int vItemFlag = Convert.ToInt32(dr["Flag"].ToString());
                        DateTime vDate = Convert.ToDateTime(dr["FuelDate"].ToString());

                        if (vItemFlag != Convert.ToInt32(EFlag.Delete))
                        {
                            vAmt1 = vAmt1 + vAmt;
                        }

                        #region FileGeneration
                        //Attachment insertion
                        if (vDoc != "")
                        {
                            string vExtension = Path.GetExtension(vDoc);
                            // Same per-account, per-employee folder layout and path checks as in
                            // Correction.
                            string MainFolder = vFilePath + "\\" + cAccountId + "\\" + pEmpId;
                            if (!Directory.Exists(MainFolder))
                            {
                                Directory.CreateDirectory(MainFolder);
                            }
                            string vExpfilepath = MainFolder + "\\" + vDoc;
                            if (!Add_Exp.IsWithinFolder(MainFolder, vExpfilepath))
                            {
                                throw new Exception("Invalid file name : " + vDoc);
                            }
                            string vTempPath1 = string.Empty;
                            if (vTempPath != "")
                            {
                                vTempPath1 = vTempPath + "\\" + vDoc;
                                if (!Add_Exp.IsWithinFolder(vTempPath, vTempPath1))
                                {
                                    throw new Exception("Invalid file name : " + vDoc);
                                }

                            }
                            // The attachment is copied only when no file with that name exists
                            // yet. An empty vTempPath makes the copy throw.
                            if (!File.Exists(vExpfilepath))
                            {
                                File.Copy(vTempPath1, vExpfilepath, true);
                            }
                        }
                        #endregion

                         // For web app edits, the stored file name is read before the item is
                         // rewritten so it can be restored afterwards.
                         if (vAppWebFlag == Convert.ToInt32(AppWebFlag.WebApp))
                        {
                            if (FuelDetId > 0)
                            {
                                vCurrFileName = ocFuel.GetFuelItmFileNameById(FuelDetId);                                
                                if (vCurrFileName == "")
                                {
                                    if (ocFuel.ErrorFlag)
                                    {
                                        throw new Exception(ocFuel.ErrorLog);
                                    }
                                }
                            }
                        }

                        vExpFuelDetdId = ocFuel.AddFuelItemDetails(FuelDetId, vCategory, vDistFlag, Convert.ToDecimal(vDTotal), vDFrom, vDTo, Convert.ToDecimal(vAmt), vTravelType, vCarId, vFuelMastId, vItemFlag,vDate,vDoc);
                        if (vExpFuelDetdId == 0)
                        {
                            if (ocFuel.ErrorFlag)
                            {
                                throw new Exception(ocFuel.ErrorLog);
                            }
                        }

                        if (vAppWebFlag == Convert.ToInt32(AppWebFlag.WebApp))
                        {
                            if (vExpFuelDetdId > 0)
                            {
                                // Unlike Correction, there is no FileStatus check here, so any
                                // previously stored file name is always written back onto the
                                // item.
                                if (vCurrFileName != "")
                                {
                                    bool vRes = ocFuel.UpdateFuelFileName(vExpFuelDetdId, vCurrFileName);
                                    if (!vRes)
                                    {
                                        if (ocFuel.ErrorFlag)
                                        {
                                            throw new Exception(ocFuel.ErrorLog);
                                        }
                                    }
                                }
                            }
                        }

                    }

                }

                // Stores the item total on the master row; a false result is fatal only when the
                // helper raised its ErrorFlag.
                bool vRes1 = ocFuel.UpdateTotalAmtById(vFuelMastId, Convert.ToDecimal(vAmt1), 0);
                if (!vRes1)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }

                }

                // setExpJson passes the request Flag as notifyFlag, so notifications are sent only
                // when it equals New_request or Resubmit.
                if (notifyFlag == Convert.ToInt32(NotifyTypes.New_request) || notifyFlag == Convert.ToInt32(NotifyTypes.Resubmit))
                {
                    if (notifyFlag == Convert.ToInt32(NotifyTypes.Resubmit))// resubmit  notification
                    {
                        // On resubmission, if the master row came back with Approved access and
                        // the request already existed (non-zero id), the requester gets an
                        // Approved notice rather than approvers being asked again.
                        if (vFetchedAccess == Convert.ToInt32(EFlag.Approved))
                        {
                            if (vExpFuelReqMastId != 0)
                            {
                                string pEmpname = "";
                                string vReqdate = "";
                                DataTable dturl = ocFuel.GetFuelDetails(vExpFuelReqMastId);
                                foreach (DataRow dr in dturl.Rows)
                                {
                                    pEmpname = Convert.ToString(dr["EmpName"]);
                                    vReqdate = Convert.ToString(dr["Date"]);
                                }

                                string vRequestType = "";
                                if (vtype == Convert.ToInt32(ExpFuelEnum.ReqType.Expense))
                                {
                                    vRequestType = "Expense";
                                }
                                else if (vtype == Convert.ToInt32(ExpFuelEnum.ReqType.Fuel))
                                {
                                    vRequestType = "Fuel";
                                }
                                else if (vtype == Convert.ToInt32(ExpFuelEnum.ReqType.PettyCash))
                                {
                                    vRequestType = "Petty Cash";
                                }
                                else if (vtype == Convert.ToInt32(ExpFuelEnum.ReqType.BpNumber))
                                {
                                    vRequestType = "BP Number";
                                }
                                // The raw stored date goes straight to the mail body here, while
                                // the notification itself gets the dd/MM/yyyy text.
                                DateTime TmpDate=ocFuel.GetExpFuelReqMastDateById(vExpFuelReqMastId);
                                string vReqDt = TmpDate.ToString("dd/MM/yyyy");
                                string vEmail = ocFuel.GetEmpEmailById(pEmpId);

                                string vNotiHead = "Approved " + vRequestType + " request";
                                string vNotiBody =  objAdd_Exp.NotiMailBody(vRequestType, TmpDate, vtype, decimal.Zero,Convert.ToInt32(NotifyTypes.Approved));

                                bool Res = objAdd_Exp.AddNotification(vExpFuelReqMastId, pUserId, pEmpId, pEmpname, vReqDt, Convert.ToInt32(EFlag.Approved), vRequestType, vEmail, vNotiHead, vNotiBody, vAppWebFlag,vExpFuelReqMastId,vtype);
                                if (!Res)
                                {
                                    if (objAdd_Exp.ErrorFlag) { throw new Exception(objAdd_Exp.ErrorLog); }
                                }
                            }
                        }
                        else
                        {
                            // A resubmission not yet approved goes back to the approvers chosen by
                            // AddPendingNotification, with the new item total.
                            bool vRes = AddPendingNotification(pEmpId, pUserId, vFuelMastId, vtype, Date, Convert.ToDecimal(vAmt1), vAppWebFlag,vExpFuelReqMastId);
                            if (!vRes)
                            {
                                if (ErrorFlag) { throw new Exception(ErrorLog); }
                            }
                        }
                    }
                    else
                    {
                        // A new request notifies approvers. When the submitter is the employee,
                        // that means the highest-priority level.
                        bool vRes = AddPendingNotification(pEmpId, pUserId, vFuelMastId, vtype, Date, Convert.ToDecimal(vAmt1), vAppWebFlag,vExpFuelReqMastId);
                        if (!vRes)
                        {
                            if (ErrorFlag) { throw new Exception(ErrorLog); }
                        }
                    }
                }

                //GENERETING JSON RESULT
                Dictionary<string, object> vhash = new Dictionary<string, object>();
                vhash.Add("FuelMastId", vFuelMastId);
                vhash.Add("FuelItemDetId", vExpFuelDetdId);
                return giveJson(vhash);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Pending :" + ex.Message;
                return "";
            }
        }


        /// <summary>
        /// Serialises with Jayrock, so a dictionary becomes a JSON object, for example
        /// {"FuelMastId":15,"FuelItemDetId":42}.
        /// </summary>
        private string giveJson(object convertme)
        {
            return JsonConvert.ExportToString(convertme);
        }

        /// <summary>
        /// Public entry point. An empty pJson returns "" without setting ErrorFlag. A "-1" from
        /// setExpJson, meaning refused, is passed through unchanged, and a failed call returns ""
        /// with the chained error text.
        /// </summary>
        public string AddFuel(string pJson, int pUserId, int pEmpId, string vTempPath, string vFilePath, int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                string vResult = "";
                if (pJson != "")
                {
                    vResult = setExpJson(pJson, pUserId, pEmpId, vTempPath, vFilePath, vAppWebFlag);
                    if (vResult == "")
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception("setExpJson :-" + ErrorLog);
                        }
                    }
                    return vResult;
                }

                 return vResult;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddFuel :-" + ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Parses the request header, checks that the request may still be acted on, then
        /// dispatches by Flag. It returns "-1" without setting ErrorFlag when the request is
        /// already Approved, Declined or Reimbursed, or when someone at the caller's approver
        /// priority has a Status 3 action on it.
        /// </summary>
        public string setExpJson(string pJson, int pUserId, int pEmpId, string vTempPath, string vFilePath, int vAppWebFlag)
        {
            try
            {
                int Flag = 0;
                JsonObject jobval = Jayrock.Json.Conversion.JsonConvert.Import<JsonObject>(pJson);
                int vExpFuelReqMastId = 0;
                // Type defaults to Fuel only when the key is absent; a present but empty "Type"
                // value yields 0, which matches none of the labels.
                int vType = Convert.ToInt32(ExpFuelEnum.ReqType.Fuel );
                string vResult = "";
                if (jobval.Contains("FuelId"))
                {
                    // An empty or missing FuelId gives 0, and 0 is passed down as the request id.
                    vExpFuelReqMastId = ((jobval["FuelId"]).ToString() == "") ? 0 : Convert.ToInt32((jobval["FuelId"]).ToString());
                }

                if (jobval.Contains("Type"))
                {
                    vType = ((jobval["Type"]).ToString() == "") ? 0 : Convert.ToInt32((jobval["Type"]).ToString());
                }

                if (jobval.Contains("Date"))
                {
                    // Writes the public Date field, which is then passed to the workflow methods.
                    // The date text is parsed with the current culture.
                    Date = ((jobval["Date"]).ToString() == "") ? vDefaultDate : Convert.ToDateTime((jobval["Date"]).ToString());
                }
                if (jobval.Contains("Notes"))
                {
                    Notes = (jobval["Notes"]).ToString() == null ? "" : (jobval["Notes"]).ToString();
                }
                if (jobval.Contains("Flag"))
                {
                    Flag = ((jobval["Flag"]).ToString()) == null ? 0 : Convert.ToInt32((jobval["Flag"]).ToString());
                }

                int vFetchedStatus = 0;
                // Status rows for the request. A null table without a helper error is not thrown
                // here.
                DataTable dtStatus = ocFuel.GetStatusByExpFuelId(vExpFuelReqMastId);
                if (dtStatus == null)
                {
                    if (ocFuel.ErrorFlag)
                    {
                        throw new Exception(ocFuel.ErrorLog);
                    }
                }
                foreach (DataRow dr in dtStatus.Rows)
                {
                    // For WebAppApprove requests the status is never read, so vFetchedStatus stays
                    // 0 and the finished-status guard below cannot refuse them.
                    if (Flag != Convert.ToInt32(EFlag.WebAppApprove))
                    {
                        vFetchedStatus = Convert.ToInt32(dr["Status"]);
                    }
                }
                // Approved, Declined or Reimbursed requests are final. "-1" is returned as a plain
                // result, not as an error.
                if (vFetchedStatus == Convert.ToInt32(Status.Approved) || vFetchedStatus == Convert.ToInt32(Status.Declined) || vFetchedStatus == Convert.ToInt32(Status.Reimbursed))
                {
                    return "-1";
                }

                // Guard against a second action at the same approval level; skipped for
                // WebAppApprove.
                if (Flag != Convert.ToInt32(EFlag.WebAppApprove))
                {
                    DataTable dtApproverList = ocFuel.GetApproverEmpList(pEmpId, vType);
                    if (dtApproverList == null)
                    {
                        if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); }
                    }

                    DataTable dtApprovedStatus = ocFuel.GetAllActStatusByExpFuelId(vExpFuelReqMastId);
                    if (dtApprovedStatus == null)
                    {
                        if (ocFuel.ErrorFlag) { throw new Exception(ocFuel.ErrorLog); }
                    }

                    int vApprovedStatus = -1;
                    int vApprovedEmp = 0;
                    // Stays -1 when the acting user is not in the approver list for this employee
                    // and type.
                    int vUserPriority = -1;

                    DataRow[] drUserDet = dtApproverList.Select("EmployeeID='" + pUserId + "'");
                    if (drUserDet.Length > 0)
                    {
                        foreach (DataRow drdet in drUserDet)
                        {
                            vUserPriority = Convert.ToInt32(drdet["Priority"]);
                        }
                    }

                    // Each action row is checked; only rows with Status 3 are compared against the
                    // caller's priority.
                    foreach (DataRow dr in dtApprovedStatus.Rows)
                    {
                        vApprovedStatus = Convert.ToInt32(dr["Status"]);
                        vApprovedEmp = Convert.ToInt32(dr["EmpId"]);
                        if (vApprovedStatus == 3)
                        {
                            int vEmpPriority = -1;
                            // Finds the priority of the employee who took that action; it stays -1
                            // when that employee is not in the approver list.
                            DataRow[] drEmpDet = dtApproverList.Select("EmployeeID='" + vApprovedEmp + "'");
                            if (drEmpDet.Length > 0)
                            {
                                foreach (DataRow drdet in drEmpDet)
                                {
                                    vEmpPriority = Convert.ToInt32(drdet["Priority"]);
                                }
                            }

                            // Equal priorities mean this level has already acted, so the call is
                            // refused. Example: the caller at priority 2 is refused when another
                            // priority-2 approver has a Status 3 row. If both the caller and that
                            // employee are missing from the list, both are -1 and the call is also
                            // refused.
                            if (vEmpPriority == vUserPriority)
                            {
                                return "-1";
                            }
                        }
                    }
                }

                // A -1 result is treated as failure only when ocCommon raised its ErrorFlag.
                int AppovalFlowStatus = ocCommon.GetApprovalFlowStatus("ExpenseApproval");
                if (AppovalFlowStatus == -1)
                {
                    if (ocCommon.ErrorFlag) { throw new Exception(ocCommon.ErrorLog); }
                }
                bool vApprovalArrowAccess = false;
                // Never reassigned, so the vAccess == 0 tests below always pass and each branch
                // checks ErrorFlag.
                int  vAccess = 0;
                switch (Flag)
                {
                    // New requests and resubmissions both go to Pending, which receives Flag both
                    // as pFlag and as notifyFlag.
                    case (int)EFlag.New_Request:
                        {
                            vResult = Pending(jobval, Date, Notes, pUserId, pEmpId, Flag, vTempPath, vFilePath, Flag, vExpFuelReqMastId, vType,vAppWebFlag);
                            if (vAccess == 0)
                            {
                                if (ErrorFlag)
                                {
                                    throw new Exception(ErrorLog);
                                }
                            }
                            break;
                        }
                    case (int)EFlag.Resubmit:
                        {
                            vResult = Pending(jobval, Date, Notes, pUserId, pEmpId, Flag, vTempPath, vFilePath, Flag, vExpFuelReqMastId, vType,vAppWebFlag);
                            if (vAccess == 0)
                            {
                                if (ErrorFlag)
                                {
                                    throw new Exception(ErrorLog);
                                }
                            }
                            break;
                        }
                    case (int)EFlag.Decline:
                        {
                            
                                // A failed decline returns "" with ErrorFlag set, and that "" is
                                // returned unchanged.
                                vResult = Decline(Date, Notes, pUserId, pEmpId, Flag, vExpFuelReqMastId, vType);
                         
                            break;
                        }
                    case (int)EFlag.Approve:
                        {
                            // Approve's JSON, or "" with ErrorFlag set, which is rethrown and
                            // wrapped here.
                            vResult = Approve(Date, Notes, pUserId, pEmpId, Flag, vExpFuelReqMastId, vType, vAppWebFlag);
                            if (vAccess == 0)
                            {
                                if (ErrorFlag)
                                {
                                    throw new Exception(ErrorLog);
                                }
                            }
                            break;
                        }
                    case (int)EFlag.Pending:
                        {
                            // The Pending flag means an edit of an existing request, so it is
                            // routed to Correction with FuelId as the request id.
                            vResult = Correction(jobval, vExpFuelReqMastId, Date, Notes, pUserId, pEmpId, Flag, vType, vTempPath, vFilePath, vAppWebFlag);
                            if (vAccess == 0)
                            {
                                if (ErrorFlag)
                                {
                                    throw new Exception(ErrorLog);
                                }
                            }
                            break;
                        }
                    case (int)EFlag.WebAppDecline:
                        {
                            // WebAppDecline, like any Flag not listed, leaves vResult as "" and
                            // changes nothing after the guards above.
                            break;
                        }
                }

                return vResult;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "setExpJson :" + ex.Message;
                return "";
            }
        }


        #region FuelCategory

        /// <summary>
        /// Unlike the workflow methods, any false result from the helper is a failure here, whether
        /// or not its ErrorFlag is set.
        /// </summary>
        public bool StoreFuelCategory(string vCategoryName, int vUserId)
        {
            try
            {
                ClearErrors();
                bool vRes = ocFuel.StoreFuelCategory(vCategoryName, vUserId);
                if (!vRes)
                {
                    throw new Exception(ocFuel.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreFuelCategory :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same contract as StoreFuelCategory: any false result from the helper is treated as
        /// failure.
        /// </summary>
        public bool UpdateFuelCateGory(int CateId, string vCategoryName, int vUserId)
        {
            try
            {
                ClearErrors();
                bool vRes = ocFuel.UpdateFuelCateGory(CateId, vCategoryName, vUserId);
                if (!vRes)
                {
                    throw new Exception(ocFuel.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateFuelCateGory :" + ex.Message;
                return false;
            }
        }




        /// <summary>
        /// Writes one page of fuel categories to an XML file at pFilePath and returns true,
        /// overwriting any existing file. The file has a "Categorys" root, a "TotalRec" count and
        /// one "Category" element per row.
        /// </summary>
        public bool GetFuelCategory(string pFilePath, int plimit, int ppageno, string vSearchString, string vMode)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocFuel.GetFuelCategory(plimit, ppageno, vMode, vSearchString);
                if (dt == null)
                {
                    throw new Exception(ocFuel.ErrorLog);
                }

                int totcnt = 0;
                // This is the number of rows returned for the requested limit and page, not a
                // grand total across pages.
                totcnt = dt.Rows.Count;

                XmlDocument doc = new XmlDocument();
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);
                XmlElement parentnode = doc.CreateElement("Categorys");
                doc.AppendChild(parentnode);

                XmlElement total = doc.CreateElement("TotalRec");
                total.InnerText = System.Convert.ToString(totcnt);
                parentnode.AppendChild(total);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        XmlNode childnode = doc.CreateElement("Category");
                        parentnode.AppendChild(childnode);

                        int CateId = Convert.ToInt32(dr["CateId"]);
                        string CateName = Convert.ToString(dr["CateName"]);
                        string CreatedBy = Convert.ToString(dr["CreatedBy"]);
                        // Convert.ToDateTime throws on a DBNull date, and that aborts the whole
                        // export.
                        DateTime CreatedOn = Convert.ToDateTime(dr["CreatedOn"]);
                        string UpdatedBy = Convert.ToString(dr["UpdatedBy"]);
                        DateTime UpdatedOn = Convert.ToDateTime(dr["UpdatedOn"]);                       


                        XmlNode cateid = doc.CreateElement("CateId");
                        cateid.InnerText = System.Convert.ToString(CateId);
                        childnode.AppendChild(cateid);

                        XmlNode catename = doc.CreateElement("CateName");
                        catename.InnerText = CateName;
                        childnode.AppendChild(catename);

                        XmlNode createdby = doc.CreateElement("CreatedBy");
                        createdby.InnerText = CreatedBy;
                        childnode.AppendChild(createdby);

                        XmlNode createdon = doc.CreateElement("CreatedOn");
                        // Both timestamps are written as dd-MM-yyyy HH:mm, for example "05-03-2021
                        // 14:30" style text, with a 24-hour clock.
                        createdon.InnerText = CreatedOn.ToString("dd-MM-yyyy HH:mm");
                        childnode.AppendChild(createdon);

                        XmlNode updatedby = doc.CreateElement("UpdatedBy");
                        updatedby.InnerText = UpdatedBy;
                        childnode.AppendChild(updatedby);

                        XmlNode updatedon = doc.CreateElement("UpdatedOn");
                        updatedon.InnerText = UpdatedOn.ToString("dd-MM-yyyy HH:mm");
                        childnode.AppendChild(updatedon);
                    }
                }

                // Save writes the file only after all rows are added, so a failure while reading
                // rows leaves any earlier file untouched.
                doc.Save(pFilePath);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The prefix here is "DB_GetFuelCategory", not the method name, so log searches
                // need that text.
                cErrorLog = "DB_GetFuelCategory :" + ex.Message;
                return false;
            }
        }



        #endregion FuelCategory




        }
}
