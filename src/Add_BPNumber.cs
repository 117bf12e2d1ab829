/*
 * Drives a BP Number request through its workflow. AddBPNumber(string, ...) parses a JSON request,
 * refuses it when the request is already finished or the caller's approval level has already
 * acted, and then dispatches on the Flag value to Pending, Decline, Approve or Correction. Those
 * methods write through ExpDataHelper, directly or via the DataTable-returning AddBPNumber
 * overload, and raise notifications through Add_Exp: to the next approvers via
 * AddPendingNotification, or to the employee once approved. Every method records exceptions in the
 * shared ErrorFlag and ErrorLog fields with a method-name prefix and returns 0, false or null.
 * Most inner calls start with ClearErrors, so ErrorLog must be read right after the failing call.
 */
using Common;
using Core;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Organization;
using System;
using System.Data;
using System.Globalization;

namespace BeldeRix
{
    public class Add_BPNumber
    {
        /// <summary>
        /// ocExpDBH does the database work and ocAddExp builds and stores notifications; both are
        /// bound to the same account id as this instance.
        /// </summary>
        ExpDataHelper ocExpDBH;
        Add_Exp ocAddExp;
        int cAccountId;
        bool cErrorFlag;
        string cErrorLog;
        clsComman ocCommon = null;
        public Add_BPNumber(int AccountId)
        {
            cAccountId = AccountId;
            ocExpDBH = new ExpDataHelper(AccountId);
            ocAddExp = new Add_Exp(AccountId);
            ocCommon = new clsComman(AccountId);
        }
        /// <summary>
        /// Called at the start of most methods here. Because nested calls share these two fields, a
        /// successful inner call wipes an error message left by an earlier one.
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

        /// <summary>
        /// A false result from the helper without its ErrorFlag set still returns true, so false
        /// here means an error was recorded in ErrorLog.
        /// </summary>
        public bool DeleteBPNumberReq(int pExpReqId)
        {
            try
            {
                ClearErrors();
                bool vDeleted = ocExpDBH.DelBPNumberRequest(pExpReqId);
                if (!vDeleted)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "DeleteBPNumberReq  : " + Ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Returns -1 when the request is refused, and 0 on error or for Flag 6 and unknown flags.
        /// Otherwise it returns the id given back by the chosen action method. Type defaults to the
        /// BpNumber request type, but an empty Type string becomes 0.
        /// </summary>
        public int AddBPNumber(string pJson, int pUserId, int pEmpId)
        {
            try
            {
                int pflag = 0;
                JsonObject jsonObj = (JsonObject)JsonConvert.Import(pJson);
               
                int vexpFuReqMastId = 0;
                int vType = (int)ExpFuelEnum.ReqType.BpNumber;
                string vBankName = "";string vAccountNo = "";string vSortCode = ""; 
                string BPNo = ""; string vEmail = "";string vAccountName = "";
                // Keys missing from the JSON keep their defaults: ids and flags stay 0 and text
                // fields stay empty.
                if (jsonObj.Contains("ExpFuelReqMastId"))
                {
                    vexpFuReqMastId = jsonObj["ExpFuelReqMastId"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["ExpFuelReqMastId"].ToString());
                }
                if (jsonObj.Contains("Type"))
                {
                    vType = jsonObj["Type"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["Type"].ToString());
                }
                if (jsonObj.Contains("Flag"))
                {
                    pflag = jsonObj["Flag"].ToString() == null ? 0 : Convert.ToInt32(jsonObj["Flag"].ToString());
                }
                if (jsonObj.Contains("BankName"))
                {
                    vBankName = jsonObj["BankName"].ToString() == null ? "" : jsonObj["BankName"].ToString();
                }
                if (jsonObj.Contains("AccountNo"))
                {
                    vAccountNo = jsonObj["AccountNo"].ToString() == null ? "" : jsonObj["AccountNo"].ToString();
                }
                if (jsonObj.Contains("SortCode"))
                {
                    vSortCode = jsonObj["SortCode"].ToString() == null ? "" : jsonObj["SortCode"].ToString();
                }
                if (jsonObj.Contains("BP_Number"))
                {
                    BPNo = jsonObj["BP_Number"].ToString() == null ? "" : jsonObj["BP_Number"].ToString();
                }
                if (jsonObj.Contains("Email"))
                {
                    vEmail = jsonObj["Email"].ToString() == null ? "" : jsonObj["Email"].ToString();
                }
                if (jsonObj.Contains("AccountName"))
                {
                    vAccountName = jsonObj["AccountName"].ToString() == null ? "" : jsonObj["AccountName"].ToString();
                }


                // For a correction (Flag 5) the status rows are skipped and vEfStatus stays 0. For
                // other flags the last row's Status is the one compared below.
                int vEfStatus = 0;
                DataTable dtStatus = ocExpDBH.GetStatusByExpFuelId(vexpFuReqMastId);
                if(dtStatus==null)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                foreach(DataRow dr in dtStatus.Rows)
                {
                    if (pflag != 5)
                    {
                        vEfStatus = Convert.ToInt32(dr["Status"]);
                    }
                }    
                // A request that is already Approved, Declined or Reimbursed is not changed again;
                // -1 tells the caller it was refused rather than failed.
                if(vEfStatus==(int)Status.Approved || vEfStatus==(int)Status.Declined || vEfStatus==(int)Status.Reimbursed)
                {
                    return -1;
                }

                if (pflag != 5)
                {
                    // The approver list for the employee and request type supplies each approver's
                    // Priority, used to compare approval levels below.
                    DataTable dtApproveEmp = ocExpDBH.GetApproverEmpList(pEmpId, vType);
                    if (dtApproveEmp == null)
                    {
                        if (ocExpDBH.ErrorFlag)
                        {
                            throw new Exception(ocExpDBH.ErrorLog);
                        }
                    }

                    DataTable dtAllStatus = ocExpDBH.GetAllActStatusBpNoByExpFuelId(vexpFuReqMastId);
                    if (dtAllStatus == null)
                    {
                        if (ocExpDBH.ErrorFlag)
                        {
                            throw new Exception(ocExpDBH.ErrorLog);
                        }
                    }

                    int vActStatus = -1;
                    int vAprEmpId = 0;
                    int cPriorityID = -1;
                    // cPriorityID is the caller's priority in the approver list, taken from the
                    // last matching row, or -1 if the caller is not listed.
                    DataRow[] dr11 = dtApproveEmp.Select("EmployeeID='" + pUserId + "'");
                    if (dr11.Length > 0)
                    {
                        foreach (DataRow rtdr in dr11)
                        {
                            cPriorityID = Convert.ToInt32(rtdr["Priority"]);
                        }
                    }
                    // Any action row with status 3 whose approver has the same priority as the
                    // caller refuses the request with -1. For example, if the caller and an
                    // earlier actor both sit at priority 2, a second action at that level is
                    // blocked. An actor missing from the list gets -1, which also matches an
                    // unlisted caller.
                    foreach (DataRow dr in dtAllStatus.Rows)
                    {
                        vActStatus = Convert.ToInt32(dr["Status"]);
                        vAprEmpId = Convert.ToInt32(dr["EmpId"]);
                        if (vActStatus == 3)
                        {
                            int vAprPriorityId = -1;
                            DataRow[] dr1 = dtApproveEmp.Select("EmployeeID='" + vAprEmpId + "'");
                            if (dr1.Length > 0)
                            {
                                foreach (DataRow rtdr in dr1)
                                {
                                    vAprPriorityId = Convert.ToInt32(rtdr["Priority"]);
                                }
                            }
                            if (vAprPriorityId == cPriorityID)
                            {
                                return -1;
                            }
                        }
                    }
                }

                // This single timestamp is handed to the chosen action and used for its writes and
                // notification.
                DateTime Date = System.DateTime.Now;
                int vResult = 0;
                // Both Pending cases pass pflag twice, as the write flag and as notifyFlag, which
                // is how Pending tells a new request (1) from a resubmission (2). Each case turns
                // a 0 result with ErrorFlag set into an exception so the message gains the
                // AddBPNumber prefix. A 0 result without the flag is returned as is.
                switch (pflag)
                {
                    case 1:
                        // Pending
                        vResult = Pending(Date, pUserId, pEmpId, pflag, vexpFuReqMastId, vType, vBankName, vAccountNo, vSortCode, BPNo, pflag, vEmail, vAccountName,0);
                        if (vResult == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case 2:
                        // resubmit
                        vResult = Pending(Date, pUserId, pEmpId, pflag, vexpFuReqMastId, vType, vBankName, vAccountNo, vSortCode, BPNo, pflag, vEmail, vAccountName,0);
                        if (vResult == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case 3:
                        vResult = Decline(Date, pUserId, pEmpId, pflag, vexpFuReqMastId, vType, vBankName, vAccountNo, vSortCode, BPNo, vEmail, vAccountName);
                        if (vResult == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case 4:
                        //Approve
                        vResult = Approve(Date, pUserId, pEmpId, pflag, vexpFuReqMastId, vType, vBankName, vAccountNo, vSortCode, BPNo, vEmail, vAccountName,0);
                        if (vResult == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case 5:
                        // Correction
                        vResult = Correction(vexpFuReqMastId, Date, pUserId,vType, vBankName, vAccountNo, vSortCode,pEmpId, BPNo, pflag, vEmail, vAccountName,0);
                        if (vResult == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        break;
                    case 6:
                        // Cancelled
                        break;
                    default:
                        break;
                }
                return vResult;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddBPNumber :" + Ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Writes the request through the DataTable overload and reads Id and Access from the last
        /// returned row. A new request (notifyFlag 1) notifies the first approvers through
        /// AddPendingNotification. A resubmission (notifyFlag 2) sends an approved notice to pEmpId
        /// only when Access is 1. Any other notifyFlag only writes. Returns the row's Id, or 0 on
        /// error.
        /// </summary>
        public int Pending(DateTime Date, int pUserId, int pEmpId, int pFlag,int vExpFuelReqMastId,int vType,string vBankName,string vAccountNo,string vSortCode,string vBPNo,int notifyFlag,string vEmail, string vAccountName,int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                int vCxpFuTranId = 0;
                DataTable dt1 = AddBPNumber(Date, pUserId, pEmpId, pFlag, vExpFuelReqMastId, vType, vBankName, vAccountNo, vSortCode, vBPNo,vEmail,vAccountName);
                if (dt1 == null)
                {
                    if (ErrorFlag)
                    {
                        throw new Exception(ErrorLog);
                    }
                }
                int vAccess = 0;
                foreach (DataRow dr in dt1.Rows)
                {
                   vCxpFuTranId = Convert.ToInt32(dr["Id"]);
                   vAccess = Convert.ToInt32(dr["Access"]);
                }
                if (notifyFlag == 1 || notifyFlag == 2)
                {
                    if (notifyFlag == 2)
                    {
                        if (vAccess == 1)
                        {
                            string cEmpName = "";
                            string cDate = ""; 
                            DataTable dtBPNum = ocExpDBH.GetBPNumberData(vCxpFuTranId);
                            if (dtBPNum == null)
                            {
                                if (ocExpDBH.ErrorFlag)
                                {
                                    throw new Exception(ocExpDBH.ErrorLog);
                                }
                            }
                            foreach (DataRow drr in dtBPNum.Rows)
                            {
                                cEmpName = Convert.ToString(drr["EmpName"]);
                                cDate = Convert.ToString(drr["Date"]);
                            }
                            // Formatting to dd/MM/yyyy and parsing back keeps only the date part
                            // for the mail body. Both steps use the current culture's separator
                            // for '/', so the round trip agrees.
                            string BPReqDate = ocExpDBH.GetExpFuelReqMastDateById(vCxpFuTranId).ToString("dd/MM/yyyy");
                            string vPriEmail = ocExpDBH.GetEmpEmailById(pEmpId);
                            string vDesc = "Approved BP Number request";
                            string vBody = ocAddExp.NotiMailBody("BP Number", DateTime.ParseExact(BPReqDate, "dd/MM/yyyy", CultureInfo.CurrentCulture), vType, decimal.Zero, (int)NotifyTypes.Approved);
                            // The notice in this branch is keyed by the new transaction id, while
                            // Approve keys its notice by the master request id.
                            if (!ocAddExp.AddNotification(vCxpFuTranId, pUserId, pEmpId, cEmpName, BPReqDate, 1, "BP Number", vPriEmail, vDesc, vBody, vAppWebFlag, vCxpFuTranId, vType))
                            {
                                if (ocAddExp.ErrorFlag)
                                {
                                    throw new Exception(ocAddExp.ErrorLog);
                                }
                            }
                        }
                    }
                    else
                    {
                        bool vadd = AddPendingNotification(pEmpId, pUserId, vCxpFuTranId, vType, Date, vAppWebFlag);
                        if (!vadd)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                    }
                }
                return vCxpFuTranId;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "Pending :" + Ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Writes the approval straight through ocExpDBH rather than the local overload. When the
        /// last returned row has Access 1, the employee gets an approved notice; otherwise the
        /// approvers one level below the caller are notified. Returns the master request id passed
        /// in, not the new row's Id, or 0 on error.
        /// </summary>
        public int Approve(DateTime Date, int pUserId, int pEmpId, int pFlag, int vExpFuelReqMastId, int vType, string vBankName, string vAccountNo, string vSortCode, string vBPNo, string vEmail, string vAccountName, int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                int vExpFuTranId = -1;
                int vAccess = 0;
                DataTable dt2 = ocExpDBH.AddBPNumber(Date, pUserId, pEmpId, pFlag, vExpFuelReqMastId, vType, vBankName, vAccountNo, vSortCode, vBPNo, vEmail, vAccountName);
                if (dt2 == null)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                foreach (DataRow dr in dt2.Rows)
                {
                    vExpFuTranId = Convert.ToInt32(dr["Id"]);
                    vAccess = Convert.ToInt32(dr["Access"]);
                }

                // With no returned rows vAccess stays 0, so the request goes to the
                // pending-notification branch.
                if (vAccess == 1)
                {
                    string vEmpName = "";
                    string vDate = ""; 

                    DataTable dtBPNum = ocExpDBH.GetBPNumberData(vExpFuelReqMastId);
                    if (dtBPNum == null)
                    {
                        if (ocExpDBH.ErrorFlag)
                        {
                            throw new Exception(ocExpDBH.ErrorLog);
                        }
                    }
                    foreach (DataRow dr in dtBPNum.Rows)
                    {
                        vEmpName = Convert.ToString(dr["EmpName"]);
                        vDate = Convert.ToString(dr["Date"]);
                    }

                    string BPReqDate = ocExpDBH.GetExpFuelReqMastDateById(vExpFuelReqMastId ).ToString("dd/MM/yyyy");
                    string vEmail1 = ocExpDBH.GetEmpEmailById(pEmpId);
                    string vDesc = "Approved BP Number request";
                    string vBody = ocAddExp.NotiMailBody("BP Number", DateTime.ParseExact(BPReqDate, "dd/MM/yyyy", CultureInfo.CurrentCulture), vType, decimal.Zero, (int)NotifyTypes.Approved);
                    if (!ocAddExp.AddNotification(vExpFuelReqMastId, pUserId, pEmpId, vEmpName, BPReqDate, 1, "BP Number", vEmail1, vDesc, vBody, vAppWebFlag, vExpFuelReqMastId, vType))
                    {
                        if (ocAddExp.ErrorFlag)
                        {
                            throw new Exception(ocAddExp.ErrorLog);
                        }
                    }
                }
                else
                {
                    // To add pending notifiaction..
                    bool vadd = AddPendingNotification(pEmpId, pUserId, vExpFuelReqMastId, vType, Date, vAppWebFlag);
                    if (!vadd)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }
                return vExpFuelReqMastId;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "Approve :" + Ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Records the decline through the DataTable overload and returns the Id from its last row,
        /// or 0 when no row comes back or on error. No notification is sent.
        /// </summary>
        public int Decline(DateTime Date, int pUserId, int pEmpId, int pFlag, int vExpFuelReqMastId, int vType, string vBankName, string vAccountNo, string vSortCode, string vBPNo, string vEmail, string vAccountName)
        {
            try
            {
                ClearErrors();
                int vExpFuReqTranId = 0;
                DataTable dt1 = AddBPNumber(Date, pUserId, pEmpId, pFlag, vExpFuelReqMastId, vType, vBankName, vAccountNo, vSortCode, vBPNo,vEmail,vAccountName);
                {
                    if (dt1 == null)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }
                foreach (DataRow dr in dt1.Rows)
                {
                    vExpFuReqTranId = Convert.ToInt32(dr["Id"]);
                }
                return vExpFuReqTranId;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "Decline :" + Ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Updates the stored request via UpdateBPNoDetailTab. For Flag 5 it then sends a
        /// new-request notification, keyed by the returned transaction id, to the approver level
        /// chosen by AddPendingNotification. AddBPNumber only calls this with Flag 5, so the
        /// notification always follows there.
        /// </summary>
        public int Correction(int vExpFuReqMastId, DateTime vDate, int vUserId, int vType, string vBankName, string vAccountNo, string vSortCode, int vEmpId, string vBPNumber, int vFlag, string vEmail, string vAccountName, int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                int vCxpFuReqTranId = UpdateBPNoDetailTab(vExpFuReqMastId, vDate, vUserId, vType, vBankName, vAccountNo, vSortCode, vEmpId, vBPNumber, vFlag, vEmail, vAccountName);
                if (vCxpFuReqTranId == 0)
                {
                    if (ErrorFlag)
                    {
                        throw new Exception(ErrorLog);
                    }
                }
                if (vFlag == 5)
                {
                    bool vadd = AddPendingNotification(vEmpId, vUserId, vCxpFuReqTranId, vType, vDate, vAppWebFlag);
                    if (!vadd)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }
                return vCxpFuReqTranId;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "Correction :" + Ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Runs three writes in a fixed order. The status update yields the transaction id that
        /// both the BP data update and the action log need, so they must come after it. Each step
        /// throws only when the helper sets ErrorFlag, so a failure without the flag lets the next
        /// step run.
        /// </summary>
        public int UpdateBPNoDetailTab(int vExpFuReqMastId, DateTime vDate, int vUserId, int vType, string vBankName, string vAccountNo, string vSortCode, int vEmpId, string vBPNumber, int vFlag, string vEmail, string vAccountName)
        {
            try
            {
                int vExpFuReqTranId = ocExpDBH.UpdateExpFuelReqStatusType(vExpFuReqMastId, 0, vType, vDate, vUserId, vUserId, "", decimal.Zero);
                if (vExpFuReqTranId == 0)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                bool vBPDataUpdated = ocExpDBH.UpdateBPNumberData(vExpFuReqMastId, vExpFuReqTranId, vBankName, vAccountNo, vSortCode, vDate, vBPNumber, vUserId, vEmpId,vEmail,vAccountName);
                if (!vBPDataUpdated)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                bool vLogStored = ocExpDBH.StoreBPNoActionLog(vExpFuReqTranId, vFlag, vUserId, vDate);
                if (!vLogStored)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                return vExpFuReqTranId;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateBPNoDetailTab :" + Ex.Message;
                return 0;
            }
        }
        /// <summary>
        /// Wraps ocExpDBH.AddBPNumber and moves a helper error into this instance's ErrorFlag and
        /// ErrorLog, so Pending and Decline can check their own fields. It returns the helper's
        /// table unchanged, or null after an exception.
        /// </summary>
        public DataTable AddBPNumber(DateTime Date, int pUserId, int pEmpId, int pFlag, int vExpFuelReqMastId, int vType, string vBankName, string vAccountNo, string vSortCode, string vBPNo,string vEmail, string vAccountName)
        {
            try
            {
                ClearErrors();
                int vFuTranId = -1;
                DataTable dt1 = ocExpDBH.AddBPNumber(Date, pUserId, pEmpId, pFlag, vExpFuelReqMastId, vType, vBankName, vAccountNo, vSortCode, vBPNo,vEmail,vAccountName);
                if (dt1 == null)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                foreach (DataRow dr in dt1.Rows)
                {
                    vFuTranId = Convert.ToInt32(dr["Id"]);
                }
                return dt1;

            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddBPNumber :" + Ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Chooses which approvers of pEmpId for this request type get a new-request notification,
        /// and adds one per approver through ocAddExp. Returns true when every notification is
        /// added, including when no approver matches.
        /// </summary>
        public bool AddPendingNotification(int pEmpId, int pUserId, int vEFReqMastId, int vReqType, DateTime vDate, int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocExpDBH.GetApproverEmpList(pEmpId, vReqType);
                if (dt == null)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                DataRow[] dr1 = null;
                int vPriorityId = 0;
                // When employees submit for themselves, the approvers with the highest Priority
                // value are notified first; taking distinct priorities and sorting them descending
                // puts that value in the first row. Example: priorities 1, 2, 2, 3 give 3, so
                // every approver at priority 3 is notified.
                if (pEmpId == pUserId)
                {
                    DataView view3 = new DataView(dt);
                    DataTable distinctValues2 = view3.ToTable(true, "Priority");
                    DataView dv2 = distinctValues2.DefaultView;
                    dv2.Sort = "Priority DESC";
                    DataTable sortedDT2 = dv2.ToTable();
                    foreach (DataRow drr in sortedDT2.Rows)
                    {
                        vPriorityId = Convert.ToInt32(drr["Priority"]);
                        break;
                    }
                    dr1 = dt.Select("Priority='" + vPriorityId + "'");
                }
                else
                {
                    int vAprPriorityId = 0;
                    DataRow[] dr11 = dt.Select("EmployeeID='" + pUserId + "'");
                    if (dr11.Length > 0)
                    {
                        foreach (DataRow drr in dr11)
                        {
                            vAprPriorityId = Convert.ToInt32(drr["Priority"]);
                        }
                    }
                    // Otherwise the target level is one below the caller's own priority: a caller
                    // at priority 3 notifies all approvers at priority 2. A caller not in the list
                    // gives 0 - 1 = -1.
                    vPriorityId = vAprPriorityId - 1;
                    dr1 = dt.Select("Priority='" + vPriorityId + "'");
                }

                // Unmatched request types leave the label empty, giving the description "New
                // request".
                string vDes = "";
                if (vReqType == (int)ExpFuelEnum.ReqType.Expense)
                {
                    vDes = "Expense";
                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                {
                    vDes = "Fuel";
                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                {
                    vDes = "Petty Cash";
                }
                else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                {
                    vDes = "BP Number";
                }
                string cEmpName = "";
                string cDate = "";
                // The employee name and date come from the last BP data row for vEFReqMastId and
                // stay empty if no row is returned.
                DataTable dtBPNum = ocExpDBH.GetBPNumberData(vEFReqMastId);
                if (dtBPNum == null)
                {
                    if (ocExpDBH.ErrorFlag)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                }
                foreach (DataRow dr in dtBPNum.Rows)
                {
                    cEmpName = Convert.ToString(dr["EmpName"]);
                    cDate = Convert.ToString(dr["Date"]);
                }

                string vDesc = "New " + vDes + " request";
                string vBody = ocAddExp.NotiMailBody(vDes, vDate, vReqType, decimal.Zero, (int)NotifyTypes.New_request);
                // first approver get the Notification..
                foreach (DataRow drr in dr1)
                {
                    // Each matching approver gets its own notification, using the email from the
                    // approver list; the category text is "BP Number" for every request type. The
                    // first failed add throws, so approvers after it are skipped while earlier
                    // ones keep their notifications.
                    int vAppEmpId = Convert.ToInt32(drr["EmployeeID"]);
                    string vEmail = Convert.ToString(drr["Email"]);
                    bool vadd = ocAddExp.AddNotification(vEFReqMastId, pUserId, vAppEmpId, cEmpName, cDate, 0, "BP Number", vEmail, vDesc, vBody, vAppWebFlag, vEFReqMastId, vReqType);
                    if (!vadd)
                    {
                        throw new Exception(ocAddExp.ErrorLog);
                    }
                }


                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddPendingNotification :" + Ex.Message;
                return false;
            }
        }
    }
}
