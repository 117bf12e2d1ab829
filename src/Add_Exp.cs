/*
 * Saves expense, fuel, petty cash and BP number requests for one account and routes them for
 * approval. setExpJson parses a request JSON and refuses requests that are already closed or
 * already acted on at the caller's approval level. It then dispatches on the Flag value to
 * Pending, Decline, Approve or Correction. Those methods write the master and item rows through
 * ExpDataHelper, copy attachments from a temp folder into a per-account, per-employee folder, and
 * store the recomputed total. Notices then go either to the next approvers
 * (AddPendingNotification) or to the employee (AddNotification with status 1), in-app and by HTML
 * mail from NotiMailBody. Apart from AddPendingNotification, the public methods catch their
 * exceptions, record ErrorFlag and ErrorLog on the shared instance, and return an empty string or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ErrorHandler;
using System.Data;
using System.Globalization;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Notifications;
using Validations;

namespace BeldeRix
{
    /// <summary>
    /// One instance serves one account: the constructor's account id goes to every helper and is
    /// used in attachment folders and error log keys. The error state is shared by nested calls, so
    /// when Pending calls AddNotification, the inner call's ClearErrors resets what the caller had
    /// recorded.
    /// </summary>
    public class Add_Exp
    {
        #region Declaration
     
        CommonValidate ocCommValid;

        CheckACL.ACLCheck ocACLclass;
        ACLI.Acl ocACL;

        /// <summary>
        /// Data-access helper for every expense read and write; when one of its calls fails, its
        /// ErrorFlag and ErrorLog describe why, and this class rethrows that text as an exception
        /// message.
        /// </summary>
        ExpDataHelper ocExp;
        /// <summary>
        /// In-app notification store used only by AddNotification; its ErrorLog becomes the
        /// exception text when AddNotifications returns false.
        /// </summary>
        Notification objNoti;

        /// <summary>
        /// Parameters and locals named ExpId, ExpNotes and Doc in the methods below shadow these
        /// fields, so those methods work from their arguments and not from these values.
        /// </summary>
        public int ExpId;
        public DateTime Date;
        public int Category;
        public int PaymentMethod;
        public string ExpNotes;
        public string Doc;
        public int ExpItemId;
        public string ExpItemName;
        public string ExpItemDescr;
        public double ExpItemAmt;

        /// <summary>
        /// Account id from the constructor; it also forms the first folder level under vFilePath
        /// for stored attachments and the error log key "&lt;id&gt;_Expense".
        /// </summary>
        private int cAccountId;
        /// <summary>
        /// Shared error state: catch blocks set it, and ClearErrors resets it. A method signals
        /// failure through this state together with an empty-string or false return.
        /// </summary>
        private bool cErrorFlag;
        private string cErrorLog;
        public int cIsSet;
        public int cIsRequest;
        private string cMode;
        private int vACLAccess;

        public string Mode
        {
            get { return (cMode); }
            set { this.cMode = value; }
        }

        /// <summary>
        /// The methods below compare request types with ExpFuelEnum.ReqType rather than with this
        /// private enum.
        /// </summary>
        private enum expType
        {
            Expense = 1,
            PettyCadh = 2
        }

         /// <summary>
         /// Common helper, created in the constructor, that supplies action URLs, sends mails and
         /// reads the approval flow setting.
         /// </summary>
         Common.clsComman ocCommon=null;

        /// <summary>
        /// Error writer; AddNotification passes it the current ErrorLog under the key
        /// "&lt;account&gt;_Expense" when a mail can't be sent.
        /// </summary>
        private ErrorHandlerClass objWEL = new ErrorHandlerClass();

        /// <summary>
        /// Date used when a JSON Date value is present but empty; it equals the starting value
        /// given to dates whose key is absent, so both cases store the same date.
        /// </summary>
        DateTime vDefaultDate = new DateTime(1900, 1, 1);

        public int IsSet
        {
            get { return (cIsSet); }
            set { this.cIsSet = value; }
        }

        public int IsRequest
        {
            get { return (cIsRequest); }
            set { this.cIsRequest = value; }
        }

        /// <summary>
        /// Most public methods call this on entry. A caller that invokes another method of this
        /// class after a failure loses the earlier ErrorLog unless it read that log first.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return (cErrorFlag); }
            set { this.cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return (cErrorLog); }
            set { this.cErrorLog = value; }
        }

        public int ACLAccess
        {
            get { return (vACLAccess); }
            set { this.vACLAccess = value; }
        }
        #endregion

        /// <summary>
        /// Every helper is bound to the same account id and is created here, not lazily, so each
        /// must be constructible before any other method runs.
        /// </summary>
        public Add_Exp(int AccountId)
        {
            cAccountId = AccountId;

            ocCommValid = new CommonValidate();            

            ocCommon = new Common.clsComman(AccountId);

            ocACLclass = new CheckACL.ACLCheck(AccountId);
            ocACL = new ACLI.Acl(AccountId);

            ocExp = new ExpDataHelper(AccountId);
            objNoti = new Notification(AccountId);
        }

        /// <summary>
        /// Builds an 800-pixel-wide HTML table used as a mail body. vFlag equal to
        /// NotifyTypes.New_request gives the new-request heading; any other value gives the
        /// approved heading. A total line is added only for a new request whose vReqType isn't
        /// BpNumber, so approval callers pass 0 for vTotalAmount because it is never shown.
        /// vstrReqType is inserted into the HTML without encoding.
        /// </summary>
        public string NotiMailBody(string vstrReqType, DateTime vDate, int vReqType, decimal vTotalAmount,int vFlag)
        {
            try
            {
                ClearErrors();

                string strdescr = "<table width='800' border='0' cellspacing='0' cellpadding='0'>";
                strdescr = strdescr + "<tr><td height='20' style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#000;'>&nbsp;</td></tr>";

                if (vFlag == (int)NotifyTypes.New_request)
                {
                    strdescr = strdescr + "<tr><td height='20' style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#000;'>New : <b>" + vstrReqType + "</b> Request generated</td></tr>";
                }
                else
                {
                    strdescr = strdescr + "<tr><td height='20' style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#000;'>Your : <b>" + vstrReqType + " Request is Approved</b></td></tr>";
                }

                // In a custom format the '/' stands for the current culture's date separator, so
                // the date reads day, month, four-digit year joined by that separator.
                strdescr = strdescr + "<tr><td height='20' style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#000;'>Date : <b>" + vDate.ToString("dd/MM/yyyy") + "</b></td></tr>";
                if (vReqType != (int)ExpFuelEnum.ReqType.BpNumber)
                {
                    if (vFlag == (int)NotifyTypes.New_request)
                    {
                        // vTotalAmount is concatenated with decimal's default formatting in the
                        // current culture, with no fixed number of decimal places.
                        strdescr = strdescr + "<tr><td height='20' style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#000;'>Total amount : <b>" + vTotalAmount + "</b> </td></tr>";
                    }
                }
                strdescr = strdescr + "<tr><td>&nbsp;</td></tr>";
                // Footer rows with a login link, a no-reply notice and a disclaimer; they don't
                // depend on any argument.
                strdescr = strdescr + "<tr><td style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#900;'>Please click <a href='sys1.wmsportal.example'>here</a> to login to Obvoro WMS.</td></tr>";
                strdescr = strdescr + "<tr><td>&nbsp;</td></tr>";
                strdescr = strdescr + "<tr><td style='font-family:Verdana, Geneva, sans-serif; font-size:12px; color:#900;'>This is an auto-generated email and reply to this mail id is not monitored. In case of any query please contact us at <a href='#'>support@wmsportal.example </a></td></tr>";
                strdescr = strdescr + "<tr><td height='60'>&nbsp;</td></tr>";
                strdescr = strdescr + "<tr><td style='font-family:Verdana, Geneva, sans-serif; font-size:11px; color:#000; text-align:justify;'>Disclaimer:<br/><br/>This email transmission is privileged, confidential and intended solely for the person or organization to which it is addressed. If you are not the intended recipient, you must not copy, distribute or disseminate the information, or take any action in reliance of it. Any views expressed in this message are those of the individual sender, except where the sender specifically states them to be views of Obvoro Online. If you have received this message in error please notify Obvoro Online immediately on <a href='#'>mailadmin@onlineportal.example</a>. All messages passing through this gateway are checked for viruses but we strongly recommend that you check for viruses using your own virus scanner as Obvoro Online will not take responsibility for any damage caused as a result of virus infection. </td></tr>";
                strdescr = strdescr + "</table>";

                return strdescr;
            }
            catch (Exception ex)
            {
                // Returns an empty body with the reason in ErrorLog.
                cErrorFlag = true;
                cErrorLog = "NotiMailBody :" + ex.Message.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Notifies the approvers at the next level of a request. It has no catch: a null approver
        /// list or a failed AddNotification raises an exception, so it either returns true or
        /// throws, and the caller's catch records the message. pEmpId is the request's employee and
        /// pUserId the acting user. FuelExpId is the master id used for lookups and links.
        /// vExpReqId only passes through to AddNotification, where 0 suppresses web-app notices for
        /// expense, fuel and petty cash.
        /// </summary>
        public bool AddPendingNotification(int pEmpId, int pUserId, int FuelExpId, int vReqType,
            DateTime vDate, decimal vTotalAmount, int vAppWebFlag, int vExpReqId)
        {
            // Each approver row carries EmployeeID, Email and Priority for this employee and
            // request type.
            DataTable dtEmpApp = ocExp.GetApproverEmpList(pEmpId, vReqType);
            if (dtEmpApp == null)
            {
                throw new Exception(ocExp.ErrorLog);
            }

            DataRow[] DrEmp = null;
            int pPriority = 0;

            // When the employees match, the request is the employee's own, and the first level
            // notified is the highest Priority value. Example: approvers at priorities 1, 2 and 3
            // give pPriority 3, and every approver at 3 is notified.
            if (pEmpId == pUserId)
            {
                DataView dv = new DataView(dtEmpApp);
                // ToTable(true, ...) keeps only distinct Priority values; after the descending
                // sort the loop takes just the first row. With no approvers, pPriority stays 0.
                DataTable dt = dv.ToTable(true, "Priority");
                DataView dv1 = dt.DefaultView;
                dv1.Sort = "Priority DESC";
                DataTable sortedDT = dv1.ToTable();
                foreach (DataRow row in sortedDT.Rows)
                {
                    pPriority = Convert.ToInt32(row["Priority"]);
                    break;
                }

                // Select returns every approver at that level, so several people sharing one
                // priority all get the notice.
                DrEmp = dtEmpApp.Select("Priority='" + pPriority + "'");
            }
            else
            {
                // When the acting user is someone else, the notice moves one level down. If
                // pUserId has priority 2, approvers at priority 1 are notified. If pUserId isn't
                // in the list, pPriority1 stays 0, the target becomes -1, and no one is notified.
                int pPriority1 = 0;

                DataRow[] DrPriority = dtEmpApp.Select("EmployeeID='" + pUserId + "'");
                if (DrPriority.Length > 0)
                {
                    // If pUserId appears in more than one row, the last row's priority wins.
                    foreach (DataRow dr in DrPriority)
                    { pPriority1 = Convert.ToInt32(dr["Priority"]); }
                }

                pPriority = pPriority1 - 1;
                DrEmp = dtEmpApp.Select("Priority='" + pPriority + "'");
            }

            // Display name for the request type. Any other vReqType leaves it empty, and the
            // subject becomes "New  request".
            string strType = "";
            if (vReqType == (int)ExpFuelEnum.ReqType.Expense) { strType = "Expense"; }
            else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel) { strType = "Fuel"; }
            else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash) { strType = "Petty Cash"; }
            else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber) { strType = "BP Number"; }

            string pEmpName = "";
            string pExp_Date = "";

            // Name and expense date for the message text; with several rows the last one wins, and
            // with none both stay empty.
            DataTable dtExp = ocExp.GetExpDetails(FuelExpId);
            foreach (DataRow dr1 in dtExp.Rows)
            {
                pEmpName = Convert.ToString(dr1["EmpName"]);
                pExp_Date = Convert.ToString(dr1["Exp_Date"]);
            }
            string vSubject = "New " + strType + " request";
            // One body with the new-request heading is built once and sent to all recipients.
            string vBody = NotiMailBody(strType, vDate, vReqType, vTotalAmount, (int)NotifyTypes.New_request);

            // Each approver gets a notice with flg_status 0 (pending). The first failure stops the
            // loop, so approvers after it get nothing while earlier ones have already been
            // notified.
            foreach (DataRow dr in DrEmp)
            {                
                int EmployeeId = Convert.ToInt32(dr["EmployeeID"]);
                string EmailID = Convert.ToString(dr["Email"]);
                bool pStatus = AddNotification(FuelExpId, pUserId, EmployeeId, pEmpName, pExp_Date, 0, strType, EmailID,
                    vSubject, vBody, vAppWebFlag, vExpReqId, vReqType);
                if (!pStatus)
                {
                    throw new Exception(cErrorLog);
                }                
            }
            return true;
        }

        /// <summary>
        /// Deletes a request through ExpDataHelper. A false result counts as a failure only when
        /// the helper's ErrorFlag is set; false without that flag still returns true.
        /// </summary>
        public bool DeleteExpense(int pExpReqId)
        {
            try
            {
                ClearErrors();

                bool flag = ocExp.DelExpFuelReqEntry(pExpReqId);
                if (!flag)
                {
                    if (ocExp.ErrorFlag) { throw new Exception(ocExp.ErrorLog); }
                }

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteExpense  : " + ex.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Picks notice text from a status code. 0 gives "&lt;type&gt; Request for &lt;name&gt; for
        /// &lt;date&gt; is pending", and Status.Approved gives the approved text with only the
        /// date. Declined, Reimbursed and any other code give an empty string, including the -1
        /// that AddNotification passes when no status row exists.
        /// </summary>
        public string GetMessage(int st_msg, string EmpName, string date, string vstrreqname)
        {
            try
            {
                ClearErrors();

                switch (st_msg)
                {
                    case 0:
                        return vstrreqname + " Request for " + EmpName + " for " + date + " is pending";
                    case (int)Status.Approved:
                        return vstrreqname + " Request has been approved for " + date;
                    case (int)Status.Declined:
                        return "";
                    case (int)Status.Reimbursed:
                        return "";
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "getActionMessange :" + ex.Message.ToString();
                return string.Empty;
            }
        }


        /// <summary>
        /// Sends one in-app notice and, when vEmailId isn't empty, one mail. flg_status picks the
        /// link: 0 uses the PendingReq action URL with "&amp;ExpFuelID=&lt;id&gt;" appended, and 1
        /// uses ApprovedReq unchanged. Any other value leaves the URL empty and fails with the
        /// common helper's ErrorLog. Returns true, or false with ErrorLog set.
        /// </summary>
        public bool AddNotification(int ExpFuelID, int vreqBy, int vreqFor, string EmpName, string expdate,
            int flg_status, string vstrreqname, string vEmailId, string vSubject, string vBody, int vAppWebFlag, int vExpReqId, int vReqType)
        {
            try
            {
                ClearErrors();

                string pActionURL = "";
                if (flg_status == 0)
                {
                    pActionURL = ocCommon.GetActionURL("PendingReq");
                }
                if (flg_status == 1)
                {
                    pActionURL = ocCommon.GetActionURL("ApprovedReq");
                }

                // An empty URL aborts here, before any notice or mail goes out.
                if (pActionURL == "")
                {
                    throw new Exception(ocCommon.ErrorLog);
                }


                // The request's current status decides the message text. With several rows the
                // last one wins; with no rows vstatus stays -1 and the message is empty.
                DataTable pdt = ocExp.GetStatusByExpFuelId(ExpFuelID);
                if (pdt == null)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }
                int vstatus = -1;

                foreach (DataRow dr in pdt.Rows)
                {
                    vstatus = Convert.ToInt32(dr["Status"]);
                }

                string message = GetMessage(vstatus, EmpName, expdate, vstrreqname);
                
                bool pNotiStatus = true;

                // For expense, fuel and petty cash requests from the web app, notices go out only
                // when vExpReqId isn't 0; from any other source, and for other request types, they
                // always go out. Pending passes its vExpFuelReqId, so a brand-new web-app request
                // (id 0) notifies no one here.
                if (vReqType == (int)ExpFuelEnum.ReqType.Fuel || vReqType == (int)ExpFuelEnum.ReqType.Expense || vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                {
                    if (vAppWebFlag == (int)AppWebFlag.WebApp)
                    {
                        if (vExpReqId != 0)
                        {
                            if (flg_status == 0)
                            {
                                // The fixed 1, "ExpenseFuel" and empty-string arguments are the
                                // same in every branch; only the URL differs by flg_status. vreqBy
                                // is the sender and vreqFor the recipient.
                                pNotiStatus = objNoti.AddNotifications
                                    (pActionURL + "&ExpFuelID=" + ExpFuelID,
                                    message,
                                    vreqBy,
                                    vreqFor,
                                    1,
                                    "ExpenseFuel",
                                    "", DateTime.Now);
                            }
                            if (flg_status == 1)
                            {
                                pNotiStatus = objNoti.AddNotifications
                                    (pActionURL,
                                    message,
                                    vreqBy,
                                    vreqFor,
                                    1,
                                    "ExpenseFuel",
                                    "", DateTime.Now);
                            }
                        }
                    }
                    else
                    {
                        if (flg_status == 0)
                        {
                            pNotiStatus = objNoti.AddNotifications
                                (pActionURL + "&ExpFuelID=" + ExpFuelID,
                                message,
                                vreqBy,
                                vreqFor,
                                1,
                                "ExpenseFuel",
                                "", DateTime.Now);
                        }
                        if (flg_status == 1)
                        {
                            pNotiStatus = objNoti.AddNotifications
                                (pActionURL,
                                message,
                                vreqBy,
                                vreqFor,
                                1,
                                "ExpenseFuel",
                                "", DateTime.Now);
                        }
                    }
                }
                else
                {
                    if (flg_status == 0)
                    {
                        pNotiStatus = objNoti.AddNotifications
                            (pActionURL + "&ExpFuelID=" + ExpFuelID,
                            message,
                            vreqBy,
                            vreqFor,
                            1,
                            "ExpenseFuel",
                            "", DateTime.Now);
                    }
                    if (flg_status == 1)
                    {
                        pNotiStatus = objNoti.AddNotifications
                                    (pActionURL,
                                    message,
                                    vreqBy,
                                    vreqFor,
                                    1,
                                    "ExpenseFuel",
                                    "", DateTime.Now);
                    }
                }


                // Mail uses the same gating as the in-app notice. A mail failure throws at once,
                // and pNotiStatus is checked only afterward, so a failed in-app notice still lets
                // the mail go out before the method reports false.
                if (vEmailId != "")
                {
                    if (vReqType == (int)ExpFuelEnum.ReqType.Fuel || vReqType == (int)ExpFuelEnum.ReqType.Expense || vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                    {
                        if (vAppWebFlag == (int)AppWebFlag.WebApp)
                        {
                            if (vExpReqId != 0)
                            {
                                bool Mail = ocCommon.MailNotification(vSubject, vEmailId, vBody);
                                if (!Mail)
                                {
                                    objWEL.GetErrorMessage("ErrorLog =>" + ErrorLog, cAccountId + "_Expense");
                                    throw new Exception(ocCommon.ErrorLog);
                                }
                            }
                        }
                        else
                        {
                            bool Mail = ocCommon.MailNotification(vSubject, vEmailId, vBody);
                            if (!Mail)
                            {
                                objWEL.GetErrorMessage("ErrorLog =>" + ErrorLog, cAccountId + "_Expense");
                                throw new Exception(ocCommon.ErrorLog);
                            }
                        }
                    }
                    else
                    {
                        bool Mail = ocCommon.MailNotification(vSubject, vEmailId, vBody);
                        if (!Mail)
                        {
                            objWEL.GetErrorMessage("ErrorLog =>" + ErrorLog, cAccountId + "_Expense");
                            throw new Exception(ocCommon.ErrorLog);
                        }
                    }
                }

                if (pNotiStatus == false)
                {
                    throw new Exception(objNoti.ErrorLog);
                }

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddNotification  : " + ex.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Saves a request with its items and returns JSON of the form
        /// {"ExpMastId":id,"ExpItemDetId":id}, or an empty string with ErrorLog set. It stages
        /// every JSON item in a table, then writes the master row, then each item with its
        /// attachment, then the total. Finally it sends notices according to pFlag and the Access
        /// value returned for the master row.
        /// </summary>
        public string Pending(JsonObject jobval, int vExpFuelReqId, DateTime vDate, int vType, string ExpNotes,
            string Doc, int pFlag, int pUserId, int pEmpId, string vTempPath, string vFilePath, int vAppWebFlag)
        {
            try
            {
                double vAmt = 0;
                double vVat = 0;
                double vGros = 0;
                int vItemId = 0;

                int vVatNil = 0;
                string vDescr = "";
                int ExpDetId = 0;
                // Columns added by name alone are string-typed, so every staged value is stored as
                // text and parsed again in the second loop.
                DataTable dtExpFuelReq = new DataTable();
                dtExpFuelReq.Columns.Add("ItemId");
                dtExpFuelReq.Columns.Add("Descr");
                dtExpFuelReq.Columns.Add("Amt");
                dtExpFuelReq.Columns.Add("VatAmt");
                dtExpFuelReq.Columns.Add("GrossAmt");
                dtExpFuelReq.Columns.Add("Flag");
                dtExpFuelReq.Columns.Add("Filename");
                dtExpFuelReq.Columns.Add("VatNil");
                dtExpFuelReq.Columns.Add("ExpCateId");
                dtExpFuelReq.Columns.Add("PayMtd");
                dtExpFuelReq.Columns.Add("RechargeTo");
                dtExpFuelReq.Columns.Add("ExpDate");
                dtExpFuelReq.Columns.Add("UploadFlag");

                double Amount = 0;
                // Doc is overwritten with each item's file name below, so the request-level
                // document is kept here for the master row.
                string vMastDoc = Doc;

                // Items is turned back into text and parsed as an array; each element must be a
                // JSON object, or the foreach cast fails and the whole call fails.
                if (jobval.Contains("Items"))
                {
                    int ExpItmFlag = 0;
                    string serval = (jobval["Items"]).ToString();
                    JsonArray jExp = JsonConvert.Import<JsonArray>(serval);
                    foreach (JsonObject job in jExp)
                    {
                        // These five values reset for every item. vItemId, vVatNil, vDescr, vAmt,
                        // vVat, vGros and ExpItmFlag are declared outside the loop, so an item
                        // that omits one of those keys takes the previous item's value.
                        int vRechargeTo = 0;
                        int vCategory = 0;
                        int vPayMtd = 0;
                        string val = "0";
                        DateTime vExpDate = new DateTime(1900, 1, 1);

                        if (job.Contains("ItemId"))
                        {
                            // An empty string maps to 0; any other non-numeric text throws, and
                            // the whole request fails before anything is written.
                            vItemId = ((job["ItemId"]).ToString() == "") ? 0 : Convert.ToInt32((job["ItemId"]).ToString());
                        }
                        if (job.Contains("VatNil"))
                        {
                            vVatNil = ((job["VatNil"]).ToString() == "") ? 0 : Convert.ToInt32((job["VatNil"]).ToString());
                        }
                        if (job.Contains("Descr"))
                        {
                            vDescr = (job["Descr"]).ToString() == null ? "" : (job["Descr"]).ToString();
                        }
                        if (job.Contains("Amt"))
                        {
                            vAmt = (job["Amt"]).ToString() == "" ? 0 : Convert.ToDouble((job["Amt"]).ToString());
                        }
                        if (job.Contains("Vat"))
                        {
                            vVat = (job["Vat"]).ToString() == "" ? 0 : Convert.ToDouble((job["Vat"]).ToString());
                        }
                        if (job.Contains("Gross"))
                        {
                            vGros = (job["Gross"]).ToString() == "" ? 0 : Convert.ToDouble((job["Gross"]).ToString());
                        }
                        if (job.Contains("Flag"))
                        {
                            ExpItmFlag = (job["Flag"]).ToString() == null ? 0 : Convert.ToInt32((job["Flag"]).ToString());
                        }
                        if (job.Contains("upload_file"))
                        {
                            // An item without upload_file gets an empty file name, so the master
                            // document isn't attached to items.
                            Doc = (job["upload_file"]).ToString() == null ? "" : (job["upload_file"]).ToString();
                        }
                        else
                        { Doc = ""; }
                        if (job.Contains("RechargeTo"))
                        {
                            vRechargeTo = (job["RechargeTo"]).ToString() == null ? 0 : Convert.ToInt32((job["RechargeTo"]).ToString());
                        }
                        if (job.Contains("Category"))
                        {
                            vCategory = (job["Category"]).ToString() == null ? 0 : Convert.ToInt32((job["Category"]).ToString());
                        }
                        if (job.Contains("PayMtd"))
                        {
                            vPayMtd = (job["PayMtd"]).ToString() == null ? 0 : Convert.ToInt32((job["PayMtd"]).ToString());
                        }

                        if (job.Contains("Date"))
                        {
                            // Non-empty text is parsed by Convert.ToDateTime in the current
                            // culture; an empty value falls back to vDefaultDate.
                            vExpDate = (job["Date"]).ToString() == "" ? vDefaultDate : Convert.ToDateTime((job["Date"]).ToString());
                        }
                        if (job.Contains("isDocs"))
                        {
                            // isDocs is kept as text and defaults to "0"; it becomes the
                            // UploadFlag column, which must parse as an integer in the second
                            // loop.
                            val = (job["isDocs"]).ToString();
                            if (val == "")
                            {
                                val = "0";
                            }
                        }


                        Amount = Amount + vAmt;
                        dtExpFuelReq.Rows.Add
                            (vItemId, vDescr, vAmt, vVat, vGros, ExpItmFlag, Doc, vVatNil, vCategory, vPayMtd, vRechargeTo, vExpDate, val);
                    }
                }

                // The master row is written first because the id it returns is the parent of every
                // item saved below.
                DataTable dtExp = ocExp.AddExpenseDetails(vExpFuelReqId, vDate, ExpNotes, vMastDoc, pUserId, vType, pFlag, pEmpId);
                if (dtExp == null)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }

                int vRetMastId = 0;

                int vAccess = 0;
                // id is the master row id, and Access chooses below whether the employee gets the
                // approved notice; with several rows the last one wins.
                foreach (DataRow dr in dtExp.Rows)
                {
                    vRetMastId = Convert.ToInt32(dr["id"]);
                    vAccess = Convert.ToInt32(dr["Access"]);
                }

                double vTotAmt = 0;

                if (dtExpFuelReq.Rows.Count > 0)
                {
                    int flag = 0;

                    foreach (DataRow dritms in dtExpFuelReq.Rows)
                    {
                        try
                        {
                            // Each field is parsed back from its staged text. Here a bad value
                            // falls back to 0 or empty instead of aborting, unlike the first pass.
                            vItemId = ((dritms["ItemId"]).ToString() == "") ? 0 : Convert.ToInt32((dritms["ItemId"]).ToString());
                        }
                        catch (Exception) { vItemId = 0; }

                        try
                        {
                            vDescr = (dritms["Descr"]).ToString() == null ? "" : (dritms["Descr"]).ToString();
                        }
                        catch (Exception) { vDescr = ""; }

                        try
                        {
                            vAmt = (dritms["Amt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["Amt"]).ToString());
                        }
                        catch (Exception) { vAmt = 0; }

                        try
                        {
                            flag = (dritms["Flag"]).ToString() == null ? 0 : Convert.ToInt32((dritms["Flag"]).ToString());
                        }
                        catch (Exception) { flag = 0; }

                        // Items with Flag 3 are still saved but are left out of the total, as in
                        // Correction.
                        if (flag != 3)
                        {
                            vTotAmt = vTotAmt + vAmt;
                        }

                        try
                        {
                            vVat = (dritms["VatAmt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["VatAmt"]).ToString());
                        }
                        catch (Exception) { vVat = 0; }

                        try
                        {
                            vGros = (dritms["GrossAmt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["GrossAmt"]).ToString());
                        }
                        catch (Exception) { vGros = 0; }

                        try
                        {
                            Doc = (dritms["Filename"]).ToString() == null ? "" : (dritms["Filename"]).ToString();
                        }
                        catch (Exception) { Doc = ""; }

                        // Attachments are copied from the temp folder into vFilePath + account +
                        // "\" + employee, and vFilePath needs a trailing separator because the
                        // account id is appended directly. Example: vFilePath D:\docs\, account 5
                        // and employee 9 give D:\docs\5\9.
                        if (Doc != "")
                        {
                            string ext = System.IO.Path.GetExtension(Doc);

                            string destinationFolder = vFilePath + cAccountId + "\\" + pEmpId;
                            if (!System.IO.Directory.Exists(destinationFolder))
                            {
                                System.IO.Directory.CreateDirectory(destinationFolder);
                            }

                            string fnldest = destinationFolder + @"\" + Doc;
                            // Both the destination and the temp source are checked with
                            // IsWithinFolder, so a name such as ..\8\a.pdf is refused before any
                            // copy.
                            if (!IsWithinFolder(destinationFolder, fnldest))
                            {
                                throw new Exception("Invalid file name : " + Doc);
                            }
                            string tempfnl = string.Empty;
                            if (vTempPath != "")
                            {
                                tempfnl = vTempPath + @"\" + Doc;
                                if (!IsWithinFolder(vTempPath, tempfnl))
                                {
                                    throw new Exception("Invalid file name : " + Doc);
                                }
                            }

                            // A file already at the destination is kept. The copy runs only for
                            // new names, so re-saving an item with the same file name doesn't
                            // replace the stored file.
                            if (!System.IO.File.Exists(fnldest))
                            {
                                System.IO.File.Copy(tempfnl, fnldest, true);
                            }
                        }

                        try
                        {
                            vVatNil = (dritms["VatNil"]).ToString() == "" ? 0 : Convert.ToInt32((dritms["VatNil"]).ToString());
                        }
                        catch (Exception) { vVatNil = 0; }

                        // These columns are converted without a fallback, so a bad category,
                        // payment method, recharge target, date or upload flag aborts the request
                        // midway.
                        int vExpCategory = Convert.ToInt32(dritms["ExpCateId"]);
                        int vPayMtd1 = Convert.ToInt32(dritms["PayMtd"]);
                        int vRechrTo = Convert.ToInt32(dritms["RechargeTo"]);
                        DateTime vExpDate1 = Convert.ToDateTime(dritms["ExpDate"]);
                        int vUploadFlag = Convert.ToInt32(dritms["UploadFlag"].ToString());

                        string vOldFileName = "";
                        // For a web-app save of an existing item, the stored file name is read
                        // before AddExpenseItemDetails runs and written back onto the saved row
                        // afterward. An empty name is a failure only when ErrorFlag is set.
                        if (vAppWebFlag == (int)AppWebFlag.WebApp)
                        {
                            if (vItemId > 0)
                            {
                                vOldFileName = ocExp.GetExpItmFileNameById(vItemId);

                                if (vOldFileName == "")
                                {
                                    if (ocExp.ErrorFlag)
                                    { throw new Exception(ocExp.ErrorLog); }
                                }
                            }
                        }
                        // Returns the item detail id; 0 is a failure only when the helper's
                        // ErrorFlag is set. After the loop, the last item's id is the one the JSON
                        // result reports.
                        ExpDetId = ocExp.AddExpenseItemDetails(vItemId, vDescr, vAmt, flag, pEmpId,
                            vVat, vGros, Doc, vVatNil, vExpCategory, vPayMtd1, vRechrTo, vExpDate1, vRetMastId, vUploadFlag);

                        if (ExpDetId == 0)
                        {
                            if (ocExp.ErrorFlag) { throw new Exception(ocExp.ErrorLog); }
                        }

                        if (vAppWebFlag == (int)AppWebFlag.WebApp)
                        {
                            if (ExpDetId > 0)
                            {
                                if (vOldFileName != "")
                                {
                                    bool vFileNameUpdated = ocExp.UpdateExpIteDetFileName(ExpDetId, vOldFileName);
                                    if (!vFileNameUpdated)
                                    {
                                        if (ocExp.ErrorFlag)
                                        { throw new Exception(ocExp.ErrorLog); }
                                    }
                                }
                            }
                        }
                    }
                }
                // Example: items of 100, 50 (flag 3) and 25 store a total of 125. The double sum
                // is converted to decimal for storage.
                bool pUpdStatus = ocExp.UpdateTotalAmtById(vRetMastId, Convert.ToDecimal(vTotAmt), 0);
                if (!pUpdStatus)
                {
                    if (ocExp.ErrorFlag)
                    { throw new Exception(ocExp.ErrorLog); }
                }

                // pFlag 2 with Access 1 on an existing request notifies the employee of approval,
                // and pFlag 1 notifies the next approvers. Any other pFlag, or pFlag 2 without
                // Access 1, sends nothing.
                if (pFlag == 1 || pFlag == 2)
                {
                    if (pFlag == 2)
                    {
                        if (vAccess == 1)
                        {
                            if (vExpFuelReqId != 0)
                            {
                                string pEmpName = "";
                                string pExp_Date = "";

                                // Name and date come from the last row; the mail itself uses the
                                // master date fetched below, not vDate.
                                DataTable dtExp1 = ocExp.GetExpenseDataForNotification(vExpFuelReqId);
                                foreach (DataRow dr1 in dtExp1.Rows)
                                {
                                    pEmpName = Convert.ToString(dr1["EmpName"]);
                                    pExp_Date = Convert.ToString(dr1["Exp_Date"]);
                                }

                                string strtype = "";
                                if (vType == (int)ExpFuelEnum.ReqType.Expense) { strtype = "Expense"; }
                                else if (vType == (int)ExpFuelEnum.ReqType.Fuel) { strtype = "Fuel"; }
                                else if (vType == (int)ExpFuelEnum.ReqType.PettyCash) { strtype = "Petty Cash"; }
                                else if (vType == (int)ExpFuelEnum.ReqType.BpNumber) { strtype = "BP Number"; }

                                DateTime vExpDate = ocExp.GetExpFuelReqMastDateById(vExpFuelReqId);
                                string vDate1 = vExpDate.ToString("dd/MM/yyyy");

                                // The approval notice goes to pEmpId. An empty address skips the
                                // mail but not the in-app notice.
                                string EmailID = ocExp.GetEmpEmailById(pEmpId);

                                string vSubject = "Approved " + strtype + " request";

                                string vBody = NotiMailBody(strtype, vExpDate, vType, 0, (int)NotifyTypes.Approved);

                                // flg_status 1 selects the ApprovedReq link and, when the stored
                                // status is Approved, the approved message.
                                bool pStatus = AddNotification(vExpFuelReqId, pUserId, pEmpId, pEmpName, vDate1, 1, strtype, EmailID,
                                    vSubject, vBody, vAppWebFlag, vExpFuelReqId, vType);
                                if (!pStatus)
                                {
                                    if (ErrorFlag)
                                    {
                                        throw new Exception(ErrorLog);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The total computed above is the amount shown in the approvers' mail.
                        // vExpFuelReqId, which is 0 for a new request, drives the web-app gating
                        // in AddNotification.
                        bool pStatus = AddPendingNotification(pEmpId, pUserId, vRetMastId, vType, vDate, Convert.ToDecimal(vTotAmt), vAppWebFlag, vExpFuelReqId);
                        if (!pStatus)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                    }
                }

                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("ExpMastId", vRetMastId);
                dict.Add("ExpItemDetId", ExpDetId);
                return (giveJson(dict));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Pending :" + ex.Message.ToString();
                return "";
            }
        }

        /// <summary>
        /// Serialises with Jayrock, so a Dictionary becomes a JSON object with its keys as member
        /// names.
        /// </summary>
        private string giveJson(object convertme)
        {
            return JsonConvert.ExportToString(convertme);
        }

        /// <summary>
        /// Resolves both paths and checks that the target lies under the folder, ignoring case. The
        /// root always ends with one separator, so for folder D:\docs\5\9 the name ..\8\a.pdf
        /// resolves to D:\docs\5\8\a.pdf and fails. A sibling such as D:\docs\5\90\a.pdf fails too,
        /// because it doesn't start with D:\docs\5\9\.
        /// </summary>
        internal static bool IsWithinFolder(string folder, string path)
        {
            string root = System.IO.Path.GetFullPath(folder).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Records the decline through AddExpenseDetails only; no items, files or notices are
        /// touched. It returns an empty string on success as well, so setExpJson tells success from
        /// failure only by ErrorFlag.
        /// </summary>
        public string Decline(int ExpId, DateTime vDate, int vType, string ExpNotes, string Doc, int pFlag, int pUserId, int pEmpId)
        {
            try
            {
                DataTable dt = ocExp.AddExpenseDetails(ExpId, vDate, ExpNotes, Doc, pUserId, vType, pFlag, pEmpId);
                if (dt == null)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Decline " + ex.Message.ToString();
                return "";
            }
        }

        /// <summary>
        /// Records an approval and sends notices. When the helper reports Access 1, the employee
        /// gets the approved notice; otherwise the request moves to the next approval level through
        /// AddPendingNotification with the stored total. The JSON result carries the ExpId passed
        /// in, not the id read back.
        /// </summary>
        public string Approve(int ExpId, DateTime vDate, int vType, string ExpNotes, string Doc, int pFlag, int pUserId, int pEmpId, int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                int vAccess = 0;
                int vRetMastId = -1;

                DataTable dtExp = ocExp.AddExpenseDetails(ExpId, vDate, ExpNotes, Doc, pUserId, vType, pFlag, pEmpId);
                if (dtExp == null)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }

                // vRetMastId starts at -1. If no rows come back it stays -1 and Access stays 0, so
                // the pending branch runs with that id.
                foreach (DataRow dr in dtExp.Rows)
                {
                    vRetMastId = Convert.ToInt32(dr["id"]);
                    vAccess = Convert.ToInt32(dr["Access"]);
                }



                if (vAccess == 1)
                {
                    string EmpName = "";
                    string expdate = "";
                    DataTable dt = ocExp.GetExpenseDataForNotification(vRetMastId);

                    foreach (DataRow dr in dt.Rows)
                    {
                        EmpName = Convert.ToString(dr["EmpName"]);
                        expdate = Convert.ToString(dr["Exp_Date"]);
                    }

                    string strtype = "";
                    if (vType == (int)ExpFuelEnum.ReqType.Expense) { strtype = "Expense"; }
                    else if (vType == (int)ExpFuelEnum.ReqType.Fuel) { strtype = "Fuel"; }
                    else if (vType == (int)ExpFuelEnum.ReqType.PettyCash) { strtype = "Petty Cash"; }
                    else if (vType == (int)ExpFuelEnum.ReqType.BpNumber) { strtype = "BP Number"; }
                    // The master date is formatted here and parsed back below with the same
                    // pattern and current culture, so the mail body shows the same day.
                    string vExp_Date = ocExp.GetExpFuelReqMastDateById(vRetMastId).ToString("dd/MM/yyyy");

                    string EmailID = ocExp.GetEmpEmailById(pEmpId);

                    string vSubject = "Approved " + strtype + " request";

                    string vBody = NotiMailBody(strtype, DateTime.ParseExact(vExp_Date, "dd/MM/yyyy", CultureInfo.CurrentCulture), vType, 0, (int)NotifyTypes.Approved);

                    bool pStatus = AddNotification(vRetMastId, pUserId, pEmpId, EmpName, vExp_Date,
                        1, strtype, EmailID, vSubject, vBody, vAppWebFlag, vRetMastId, vType);
                    if (!pStatus)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }
                else
                {
                    // A total of 0 is a failure only when ErrorFlag is set; a genuine zero total
                    // still notifies the next level.
                    decimal dTotAmt = ocExp.GetExpFuelReqTotalAmtById(vRetMastId);

                    if (dTotAmt == 0)
                    {
                        if (ocExp.ErrorFlag)
                        {
                            throw new Exception(ocExp.ErrorLog);
                        }
                    }

                    // vRetMastId is both the lookup id and vExpReqId, so the web-app gating in
                    // AddNotification passes whenever that id isn't 0.
                    bool pStatus = AddPendingNotification(pEmpId, pUserId, vRetMastId, vType, vDate,
                        dTotAmt, vAppWebFlag, vRetMastId);
                    if (!pStatus)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }

                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("ExpMastId", ExpId);
                return (giveJson(dict));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = " :" + ex.Message.ToString();
                return "";
            }
        }

        /// <summary>
        /// Rewrites a request from edited JSON and returns the same JSON shape as Pending. Items
        /// are staged as in Pending; a log entry is stored for the request; the master row is
        /// updated with 0 and a zero total; each item is saved; and the recomputed total is
        /// written. With the Correction flag, the next approvers then get pending notices.
        /// </summary>
        public string Correction(JsonObject jobval, DateTime vDate, int vType, string ExpNotes, string Doc,
            int pFlag, int pUserId, int pEmpId, string vTempPath, string vFilePath, int vExpFuelReqId, int vAppWebFlag)
        {
            try
            {
                double vAmt = 0;
                double vVat = 0;
                double vGros = 0;
                int vItemId = 0;

                int vVatNil = 0;
                string vDescr = "";
                int ExpDetId = 0;

                DataTable dtExpFuelReq = new DataTable();
                dtExpFuelReq.Columns.Add("ItemId");
                dtExpFuelReq.Columns.Add("Descr");
                dtExpFuelReq.Columns.Add("Amt");
                dtExpFuelReq.Columns.Add("VatAmt");
                dtExpFuelReq.Columns.Add("GrossAmt");
                dtExpFuelReq.Columns.Add("Flag");
                dtExpFuelReq.Columns.Add("Filename");
                dtExpFuelReq.Columns.Add("VatNil");
                dtExpFuelReq.Columns.Add("ExpCateId");
                dtExpFuelReq.Columns.Add("PayMtd");
                dtExpFuelReq.Columns.Add("RechargeTo");
                dtExpFuelReq.Columns.Add("ExpDate");
                dtExpFuelReq.Columns.Add("UploadFlag");

                double Amount = 0;

                if (jobval.Contains("Items"))
                {
                    int ExpItmFlag = 0;
                    string serval = (jobval["Items"]).ToString();
                    JsonArray jExp = JsonConvert.Import<JsonArray>(serval);
                    foreach (JsonObject job in jExp)
                    {
                        int vRechargeTo = 0;
                        int vCategory = 0;
                        int vPayMtd = 0;
                        string val = "0";
                        DateTime vExpDate = new DateTime(1900, 1, 1);

                        if (job.Contains("ItemId"))
                        {
                            vItemId = ((job["ItemId"]).ToString() == "") ? 0 : Convert.ToInt32((job["ItemId"]).ToString());
                        }
                        if (job.Contains("VatNil"))
                        {
                            vVatNil = ((job["VatNil"]).ToString() == "") ? 0 : Convert.ToInt32((job["VatNil"]).ToString());
                        }
                        if (job.Contains("Descr"))
                        {
                            vDescr = (job["Descr"]).ToString() == null ? "" : (job["Descr"]).ToString();
                        }
                        if (job.Contains("Amt"))
                        {
                            vAmt = (job["Amt"]).ToString() == "" ? 0 : Convert.ToDouble((job["Amt"]).ToString());
                        }
                        if (job.Contains("Vat"))
                        {
                            vVat = (job["Vat"]).ToString() == "" ? 0 : Convert.ToDouble((job["Vat"]).ToString());
                        }
                        if (job.Contains("Gross"))
                        {
                            vGros = (job["Gross"]).ToString() == "" ? 0 : Convert.ToDouble((job["Gross"]).ToString());
                        }
                        if (job.Contains("Flag"))
                        {
                            ExpItmFlag = (job["Flag"]).ToString() == null ? 0 : Convert.ToInt32((job["Flag"]).ToString());
                        }
                        if (job.Contains("upload_file"))
                        {
                            Doc = (job["upload_file"]).ToString() == null ? "" : (job["upload_file"]).ToString();
                        }
                        else
                        { Doc = ""; }
                        if (job.Contains("RechargeTo"))
                        {
                            vRechargeTo = (job["RechargeTo"]).ToString() == null ? 0 : Convert.ToInt32((job["RechargeTo"]).ToString());
                        }
                        if (job.Contains("Category"))
                        {
                            vCategory = (job["Category"]).ToString() == null ? 0 : Convert.ToInt32((job["Category"]).ToString());
                        }
                        if (job.Contains("PayMtd"))
                        {
                            vPayMtd = (job["PayMtd"]).ToString() == null ? 0 : Convert.ToInt32((job["PayMtd"]).ToString());
                        }

                        if (job.Contains("Date"))
                        {
                            vExpDate = (job["Date"]).ToString() == "" ? vDefaultDate : Convert.ToDateTime((job["Date"]).ToString());
                        }
                        if (job.Contains("isDocs"))
                        {
                            val = (job["isDocs"]).ToString();
                            if (val == "")
                            {
                                val = "0";
                            }
                        }

                        Amount = Amount + vAmt;

                        dtExpFuelReq.Rows.Add
                            (vItemId, vDescr, vAmt, vVat, vGros, ExpItmFlag, Doc, vVatNil, vCategory, vPayMtd, vRechargeTo, vExpDate, val);
                    }
                }

                // The log is stored before anything else is written for the request; if it fails,
                // none of the steps below run.
                bool vLogStored = ocExp.StoreExpenseDetailsLog(vExpFuelReqId, pUserId);
                if (!vLogStored)
                { throw new Exception(ocExp.ErrorLog); }

                // Returns the master id used as parent for the item rows; 0 is a failure only when
                // ErrorFlag is set. The zero total passed here is replaced by UpdateTotalAmtById
                // after the items are saved.
                int vRetMastId = ocExp.UpdateExpFuelReqStatusType
                    (vExpFuelReqId, 0, vType, vDate, pUserId, pEmpId, ExpNotes, decimal.Zero);
                if (vRetMastId == 0)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }
                int flag = 0;

                double vTotAmt = 0;

                // Unlike in Pending, this loop isn't guarded by a row count, and the web-app file
                // name step below runs for every item, including those with vItemId 0.
                foreach (DataRow dritms in dtExpFuelReq.Rows)
                {
                    try
                    {
                        vItemId = ((dritms["ItemId"]).ToString() == "") ? 0 : Convert.ToInt32((dritms["ItemId"]).ToString());
                    }
                    catch (Exception) { vItemId = 0; }

                    try
                    {
                        vDescr = (dritms["Descr"]).ToString() == null ? "" : (dritms["Descr"]).ToString();
                    }
                    catch (Exception) { vDescr = ""; }

                    try
                    {
                        vAmt = (dritms["Amt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["Amt"]).ToString());
                    }
                    catch (Exception) { vAmt = 0; }

                    try
                    {
                        flag = (dritms["Flag"]).ToString() == null ? 0 : Convert.ToInt32((dritms["Flag"]).ToString());
                    }
                    catch (Exception) { flag = 0; }

                    if (flag != 3)
                    {
                        vTotAmt = vTotAmt + vAmt;
                    }

                    try
                    {
                        vVat = (dritms["VatAmt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["VatAmt"]).ToString());
                    }
                    catch (Exception) { vVat = 0; }

                    try
                    {
                        vGros = (dritms["GrossAmt"]).ToString() == "" ? 0 : Convert.ToDouble((dritms["GrossAmt"]).ToString());
                    }
                    catch (Exception) { vGros = 0; }

                    try
                    {
                        Doc = (dritms["Filename"]).ToString() == null ? "" : (dritms["Filename"]).ToString();
                    }
                    catch (Exception) { Doc = ""; }

                    // Same folder layout and path checks as in Pending; a destination file that
                    // already exists is kept.
                    if (Doc != "")
                    {
                        string ext = System.IO.Path.GetExtension(Doc);

                        string destinationFolder = vFilePath + cAccountId + "\\" + pEmpId;
                        if (!System.IO.Directory.Exists(destinationFolder))
                        {
                            System.IO.Directory.CreateDirectory(destinationFolder);
                        }

                        string fnldest = destinationFolder + @"\" + Doc;
                        if (!IsWithinFolder(destinationFolder, fnldest))
                        {
                            throw new Exception("Invalid file name : " + Doc);
                        }
                        string tempfnl = string.Empty;
                        if (vTempPath != "")
                        {
                            tempfnl = vTempPath + @"\" + Doc;
                            if (!IsWithinFolder(vTempPath, tempfnl))
                            {
                                throw new Exception("Invalid file name : " + Doc);
                            }
                        }

                        if (!System.IO.File.Exists(fnldest))
                        {
                            System.IO.File.Copy(tempfnl, fnldest, true);
                        }
                    }

                    try
                    {
                        vVatNil = (dritms["VatNil"]).ToString() == "" ? 0 : Convert.ToInt32((dritms["VatNil"]).ToString());
                    }
                    catch (Exception) { vVatNil = 0; }

                    int vExpCategory = Convert.ToInt32(dritms["ExpCateId"]);
                    int vPayMtd1 = Convert.ToInt32(dritms["PayMtd"]);
                    int vRechrTo = Convert.ToInt32(dritms["RechargeTo"]);
                    DateTime vExpDate1 = Convert.ToDateTime(dritms["ExpDate"]);
                    int vUploadFlag = Convert.ToInt32(dritms["UploadFlag"]);
                    
                    ExpDetId = ocExp.AddExpenseItemDetails(vItemId, vDescr, vAmt, flag, pEmpId,
                       vVat, vGros, Doc, vVatNil, vExpCategory, vPayMtd1, vRechrTo, vExpDate1, vRetMastId, vUploadFlag);

                    if (ExpDetId == 0)
                    {
                        if (ocExp.ErrorFlag)
                        {
                            throw new Exception(ocExp.ErrorLog);
                        }
                    }

                    // Here the earlier file name is looked up by vItemId after the item is saved,
                    // through GetOldExpItmDetFileName. When it isn't empty, it is copied onto the
                    // new detail row.
                    if (vAppWebFlag == (int)AppWebFlag.WebApp)
                    {
                        string oldFileName = ocExp.GetOldExpItmDetFileName(vItemId);
                        if (oldFileName == "")
                        {
                            if (ocExp.ErrorFlag)
                            { throw new Exception(ocExp.ErrorLog); }
                        }

                        if (oldFileName != "")
                        {
                            bool upFn = ocExp.UpdateExpIteDetFileName(ExpDetId, oldFileName);
                            if (!upFn)
                            {
                                if (ocExp.ErrorFlag)
                                { throw new Exception(ocExp.ErrorLog); }
                            }
                        }
                    }
                }

                bool pStatus = ocExp.UpdateTotalAmtById(vRetMastId, Convert.ToDecimal(vTotAmt), 0);
                if (!pStatus)
                {
                    if (ocExp.ErrorFlag)
                    { throw new Exception(ocExp.ErrorLog); }
                }

                // When Correction is reached from setExpJson this is always true, since setExpJson
                // calls Correction only for the Correction flag.
                if (pFlag == (int)enumApprovalStatus.Correction)
                {
                    bool sendPen = AddPendingNotification(pEmpId, pUserId, vRetMastId, vType, vDate, 
                        Convert.ToDecimal(vTotAmt), vAppWebFlag, vExpFuelReqId);
                    if (!sendPen)
                    {
                        if (ErrorFlag)
                        { throw new Exception(ErrorLog); }
                    }
                }

                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("ExpMastId", vRetMastId);
                dict.Add("ExpItemDetId", ExpDetId);
                return (giveJson(dict));
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "Correction :" + ex.Message.ToString();
                return "";
            }
        }

        /// <summary>
        /// Entry point for saving a request. It clears errors and hands a non-empty JSON to
        /// setExpJson. An empty pJson returns an empty string with ErrorFlag false. Other results
        /// come from setExpJson: the JSON ids, "-1" when refused, or empty on failure.
        /// </summary>
        public string AddExpense(string pJson, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType, int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                if (pJson != "")
                {
                    string t = setExpJson(pJson, pEmpId, pUserId, vTempPath, vFilePath, vType, vAppWebFlag);
                    if (t == "")
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception("setExpJson :-" + ErrorLog);
                        }
                    }
                    return t;
                }
                return "";
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddExpense :-" + ex.Message.ToString();
                return "";
            }
        }

        /// <summary>
        /// Reads ExpId, Date, Notes, Flag and Doc from the request JSON, runs two guards, then
        /// dispatches on Flag. Returns "-1" when a guard refuses, otherwise the chosen method's
        /// result. It returns an empty string with ErrorLog set on failure, and an empty string
        /// without error for the Complete flag or an unknown flag.
        /// </summary>
        public string setExpJson(string pJson, int pUserId, int pEmpId, string vTempPath, string vFilePath, int vType, int vAppWebFlag)
        {
            try
            {
                int vFlag = 0;
                int vExpFuelReqId = 0;
                DateTime vDate = new DateTime(1900, 1, 1);
                string ExpNotes = "";
                string Doc = "";

                string retStatus = "";

                JsonObject jobval = JsonConvert.Import<JsonObject>(pJson);
                if (jobval.Contains("ExpId"))
                {
                    // A missing or empty ExpId means 0, a new request; the status and action
                    // lookups below still run with id 0.
                    vExpFuelReqId = ((jobval["ExpId"]).ToString() == "") ? 0 : Convert.ToInt32((jobval["ExpId"]).ToString());
                }
                if (jobval.Contains("Date"))
                {
                    vDate = ((jobval["Date"]).ToString() == "") ? vDefaultDate : Convert.ToDateTime((jobval["Date"]).ToString());
                }
                if (jobval.Contains("Notes"))
                {
                    ExpNotes = ((jobval["Notes"]).ToString() == null) ? "" : (jobval["Notes"]).ToString();
                }
                if (jobval.Contains("Flag"))
                {
                    vFlag = ((jobval["Flag"]).ToString() == null) ? 0 : Convert.ToInt32((jobval["Flag"]).ToString());
                }

                if (jobval.Contains("Doc"))
                {
                    Doc = ((jobval["Doc"]).ToString() == null) ? "" : (jobval["Doc"]).ToString();
                }
                else
                {
                    Doc = "";
                }

                int pExpStatus = 0;

                DataTable dt = ocExp.GetStatusByExpFuelId(vExpFuelReqId);
                if (dt == null)
                {
                    if (ocExp.ErrorFlag)
                    {
                        throw new Exception(ocExp.ErrorLog);
                    }
                }

                // For every flag except Correction the stored status is read, and the last row
                // wins. For Correction pExpStatus stays 0, so the closed-status guard below never
                // refuses it.
                foreach (DataRow dr in dt.Rows)
                {
                    if (vFlag != (int)enumApprovalStatus.Correction)
                    {
                        pExpStatus = Convert.ToInt32(dr["Status"]);
                    }
                }

                // Approved, declined and reimbursed requests can't be changed. "-1" is returned as
                // a result, not as an error, so ErrorFlag stays false.
                if (pExpStatus == (int)Status.Approved || pExpStatus == (int)Status.Declined || pExpStatus == (int)Status.Reimbursed)
                {
                    return "-1";
                }

                // Second guard: refuse when any action row with Status 3 belongs to an approver at
                // the same priority as pUserId. Example: pUserId has priority 2, and another
                // priority-2 approver's action has Status 3, so the call returns "-1".
                if (vFlag != (int)enumApprovalStatus.Correction)
                {
                    DataTable dtApp = ocExp.GetApproverEmpList(pEmpId, vType);
                    if (dtApp == null)
                    {
                        if (ocExp.ErrorFlag)
                        {
                            throw new Exception(ocExp.ErrorLog);
                        }
                    }

                    DataTable dtStatus = ocExp.GetAllExpenseActStatusByExpFuelId(vExpFuelReqId);
                    if (dtStatus == null)
                    {
                        if (ocExp.ErrorFlag)
                        {
                            throw new Exception(ocExp.ErrorLog);
                        }
                    }

                    int pStatus = -1;
                    int vEmp = 0;
                    int pLoginpriority = -1;

                    // A user missing from the approver list keeps pLoginpriority -1. An action by
                    // an employee who is also missing gets pPriority -1, so such a pair matches
                    // and the request is refused.
                    DataRow[] DrPriority = dtApp.Select("EmployeeID='" + pUserId + "'");
                    if (DrPriority.Length > 0)
                    {
                        foreach (DataRow dr in DrPriority)
                        {
                            pLoginpriority = Convert.ToInt32(dr["Priority"]);
                        }
                    }


                    foreach (DataRow dr in dtStatus.Rows)
                    {
                        pStatus = Convert.ToInt32(dr["Status"]);
                        vEmp = Convert.ToInt32(dr["EmpId"]);
                        if (pStatus == 3)
                        {
                            int pPriority = -1;
                            DataRow[] DrPriority1 = dtApp.Select("EmployeeID='" + vEmp + "'");
                            if (DrPriority1.Length > 0)
                            {
                                foreach (DataRow drprior in DrPriority1)
                                {
                                    pPriority = Convert.ToInt32(drprior["Priority"]);
                                }
                            }
                            if (pPriority == pLoginpriority)
                            {
                                return "-1";
                            }
                        }
                    }
                }

                // Reads the account's ExpenseApproval flow setting; -1 together with the common
                // helper's ErrorFlag aborts before dispatch.
                int Access = ocCommon.GetApprovalFlowStatus("ExpenseApproval");
                if (Access == -1)
                {
                    if (ocCommon.ErrorFlag)
                    {
                        throw new Exception(ocCommon.ErrorLog);
                    }
                }

                // Pending and Audit both go to Pending, which uses the flag value to choose its
                // notice. Decline, Approve and Correction have their own methods, and Complete
                // writes nothing and returns an empty string.
                switch (vFlag)
                {
                    case (int)enumApprovalStatus.Pending:
                        retStatus = Pending(jobval, vExpFuelReqId, vDate, vType, ExpNotes, Doc, vFlag, pUserId, pEmpId, 
                            vTempPath, vFilePath, vAppWebFlag);
                        if (retStatus == "")
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case (int)enumApprovalStatus.Audit:
                        retStatus = Pending(jobval, vExpFuelReqId, vDate, vType, ExpNotes, Doc, vFlag, pUserId, pEmpId, 
                            vTempPath, vFilePath, vAppWebFlag);
                        if (retStatus == "")
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case (int)enumApprovalStatus.Decline:
                        retStatus = Decline(vExpFuelReqId, vDate, vType, ExpNotes, Doc, vFlag, pUserId, pEmpId);
                        if (retStatus == "")
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case (int)enumApprovalStatus.Approve:
                        retStatus = Approve(vExpFuelReqId, vDate, vType, ExpNotes, Doc, vFlag, pUserId, pEmpId, vAppWebFlag);
                        if (retStatus == "")
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case (int)enumApprovalStatus.Correction:
                        retStatus = Correction(jobval, vDate, vType, ExpNotes, Doc, vFlag, pUserId, pEmpId, vTempPath,
                            vFilePath, vExpFuelReqId, vAppWebFlag);
                        if (retStatus == "")
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case (int)enumApprovalStatus.Complete:
                        break;
                }
                return retStatus;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "setExpJson :-" + ex.Message.ToString();
                return "";
            }
        }
    }
}
