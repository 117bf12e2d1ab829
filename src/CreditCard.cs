using System;
using System.Data;
using System.IO;
using Jayrock.Json;
using Jayrock.Json.Conversion;

/*
 * Description : Credit card claims (request type 6): the lines an employee claims for card
 *               statement lines, with their receipts, through the approval chain and its
 *               notices, as Add_Exp and Add_BPNumber do for their requests.
 */

namespace BeldeRix
{
    public class CreditCard
    {
        CreditCardDBHelper ocCCDBH;
        ExpDataHelper ocExpDBH;
        Add_Exp ocAddExp;
        int cAccountId;
        bool cErrorFlag;
        string cErrorLog;

        // Request name shown in the notices and mails.
        const string cReqName = "Credit Card";

        //Constructor of the class
        public CreditCard(int AccountId)
        {
            cAccountId = AccountId;
            ocCCDBH = new CreditCardDBHelper(AccountId);
            ocExpDBH = new ExpDataHelper(AccountId);
            ocAddExp = new Add_Exp(AccountId);
        }

        private void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        /// <summary>
        /// Saves or acts on a credit card claim and returns its request id; -1 when the request
        /// has already been processed; 0 with ErrorFlag on failure (0 without it for Flag 6).
        /// pEmpId is the claimant, pUserId the user acting. JSON: ExpFuelReqMastId (0 for a new
        /// claim), Flag (1 submit, 2 resubmit, 3 decline, 4 approve, 5 correction, 6 nothing) and
        /// Items, the lines: CredCardId (or Id, the statement line claimed), Date, Description,
        /// Amount, Vat, Gross_amt, Vat_Nil, CategoryId, ReCharge_To, FileName (copied from
        /// vTempPath to vFilePath + AccountId\EmpId), UploadDocFlag and Flag (3 deletes the line).
        /// </summary>
        public int setCreditCardJson(string pJson, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType, int vAppWebFlag)
        {
            try
            {
                ClearErrors();
                JsonObject jobval = JsonConvert.Import<JsonObject>(pJson);
                int vExpFuelReqMastId = GetInt(jobval, "ExpFuelReqMastId");
                int vFlag = GetInt(jobval, "Flag");

                // As in Add_BPNumber.AddBPNumber: an approved, declined or reimbursed request is
                // processed; for a correction (5) the status is not read.
                DataTable dtStatus = ocExpDBH.GetStatusByExpFuelId(vExpFuelReqMastId);
                if (dtStatus == null)
                {
                    throw new Exception(ocExpDBH.ErrorLog);
                }
                int vStatus = 0;
                foreach (DataRow dr in dtStatus.Rows)
                {
                    if (vFlag != (int)enumApprovalStatus.Correction)
                    {
                        vStatus = Convert.ToInt32(dr["Status"]);
                    }
                }
                if (vStatus == (int)Status.Approved || vStatus == (int)Status.Declined || vStatus == (int)Status.Reimbursed)
                {
                    return -1;
                }

                DataTable dtApp = null;
                DataTable dtActs = null;
                int vUserPriority = -1;
                if (vFlag != (int)enumApprovalStatus.Correction)
                {
                    dtApp = ocExpDBH.GetApproverEmpList(pEmpId, vType);
                    if (dtApp == null)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                    dtActs = ocExpDBH.GetAllCCdetActStatusBpNoByExpFuelId(vExpFuelReqMastId);
                    if (dtActs == null)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }

                    // Same-level guard of the siblings: once an approver of the user's priority
                    // has approved (3), the request is processed for that level. A user outside
                    // the chain (-1) matches an approval by another user outside it.
                    vUserPriority = GetPriority(dtApp, pUserId);
                    foreach (DataRow dr in dtActs.Rows)
                    {
                        if (Convert.ToInt32(dr["Status"]) == 3 && GetPriority(dtApp, Convert.ToInt32(dr["EmpId"])) == vUserPriority)
                        {
                            return -1;
                        }
                    }
                }

                switch (vFlag)
                {
                    case 1:
                    case 2:
                        return SaveLines(jobval, vExpFuelReqMastId, vFlag, pEmpId, pUserId, vTempPath, vFilePath, vType, vAppWebFlag);
                    case (int)enumApprovalStatus.Decline:
                        // Declined: logged and closed; nobody is told, as in the siblings.
                        if (!ocCCDBH.StoreCreditCardActionLog(pUserId, 2, vExpFuelReqMastId))
                        {
                            throw new Exception(ocCCDBH.ErrorLog);
                        }
                        if (!ocExpDBH.UpdateExpFuelReqStatus(vExpFuelReqMastId, (int)Status.Declined))
                        {
                            throw new Exception(ocExpDBH.ErrorLog);
                        }
                        return vExpFuelReqMastId;
                    case (int)enumApprovalStatus.Approve:
                        return Approve(vExpFuelReqMastId, dtApp, dtActs, vUserPriority, pEmpId, pUserId, vType, vAppWebFlag);
                    case (int)enumApprovalStatus.Correction:
                        // As Add_Exp.Correction: the request goes back to pending (keeping its
                        // date) under the id spUpdateExpFuelReqStatusType returns, and the lines
                        // are saved on it again. As in Add_BPNumber.UpdateBPNoDetailTab, the
                        // correction (5) is logged: it starts a new round of the chain.
                        DateTime vDate = ocExpDBH.GetExpFuelReqMastDateById(vExpFuelReqMastId);
                        int vNewId = ocExpDBH.UpdateExpFuelReqStatusType(vExpFuelReqMastId, 0, vType, vDate, pUserId, pEmpId, "", decimal.Zero);
                        if (vNewId == 0 && ocExpDBH.ErrorFlag)
                        {
                            throw new Exception(ocExpDBH.ErrorLog);
                        }
                        if (!ocCCDBH.StoreCreditCardActionLog(pUserId, 5, vNewId))
                        {
                            throw new Exception(ocCCDBH.ErrorLog);
                        }
                        return SaveLines(jobval, vNewId, vFlag, pEmpId, pUserId, vTempPath, vFilePath, vType, vAppWebFlag);
                }
                return 0;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "setCreditCardJson :" + ex.Message;
                return 0;
            }
        }

        // Saves the Items through sp_AddCreditCardMast (the first line of a new claim creates its
        // request), sets the total and tells the approvers whose turn it is. A resubmit (2) tells
        // nobody, as in Add_Exp.Pending and Add_BPNumber.Pending, whose notice needs a completed
        // chain that a pending request never has.
        private int SaveLines(JsonObject jobval, int vExpFuelReqMastId, int vFlag, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType, int vAppWebFlag)
        {
            int vRetMastId = vExpFuelReqMastId;
            double vTotAmt = 0;
            if (jobval.Contains("Items"))
            {
                foreach (JsonObject job in JsonConvert.Import<JsonArray>(jobval["Items"].ToString()))
                {
                    int vItemFlag = GetInt(job, "Flag");
                    double vAmt = GetDouble(job, "Amount");
                    string vDoc = GetStr(job, "FileName");
                    CopyDoc(vDoc, pEmpId, vTempPath, vFilePath);

                    DataTable dt = ocCCDBH.AddCreditCard(pUserId, GetStr(job, "Description"), vAmt, vItemFlag, pEmpId, GetDouble(job, "Vat"), GetDouble(job, "Gross_amt"),
                        vDoc, GetInt(job, "Vat_Nil"), GetInt(job, "CategoryId"), GetInt(job, "ReCharge_To"), GetDate(job, "Date"), vRetMastId,
                        GetInt(job, "UploadDocFlag"), vType, job.Contains("CredCardId") ? GetInt(job, "CredCardId") : GetInt(job, "Id"));
                    if (dt == null)
                    {
                        throw new Exception(ocCCDBH.ErrorLog);
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        vRetMastId = Convert.ToInt32(dr["Id"]);
                    }

                    // Deleted lines (Flag 3) are left out of the total, as in Add_Exp.Correction.
                    if (vItemFlag != 3)
                    {
                        vTotAmt = vTotAmt + vAmt;
                    }
                }
            }

            if (!ocExpDBH.UpdateTotalAmtById(vRetMastId, Convert.ToDecimal(vTotAmt), 0))
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
            if (vFlag != 2)
            {
                AddPendingNotification(vRetMastId, pEmpId, pUserId, vType, vAppWebFlag);
            }
            return vRetMastId;
        }

        // Logs the approval. The chain is complete when each priority level of the chain holds an
        // approval (3), the user's own included, as the siblings' save procedures decide (Access
        // 1): the request is then approved and the claimant told; else the next level is told.
        private int Approve(int vExpFuelReqMastId, DataTable dtApp, DataTable dtActs, int vUserPriority, int pEmpId, int pUserId, int vType, int vAppWebFlag)
        {
            if (!ocCCDBH.StoreCreditCardActionLog(pUserId, 3, vExpFuelReqMastId))
            {
                throw new Exception(ocCCDBH.ErrorLog);
            }
            foreach (DataRow dr in dtApp.Rows)
            {
                int vPriority = Convert.ToInt32(dr["Priority"]);
                bool vDone = vPriority == vUserPriority;
                foreach (DataRow drAct in dtActs.Rows)
                {
                    vDone = vDone || (Convert.ToInt32(drAct["Status"]) == 3 && GetPriority(dtApp, Convert.ToInt32(drAct["EmpId"])) == vPriority);
                }
                if (!vDone)
                {
                    AddPendingNotification(vExpFuelReqMastId, pEmpId, pUserId, vType, vAppWebFlag);
                    return vExpFuelReqMastId;
                }
            }

            // The status is set first: Add_Exp.AddNotification takes the notice text from it.
            if (!ocExpDBH.UpdateExpFuelReqStatus(vExpFuelReqMastId, (int)Status.Approved))
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
            string vEmpName;
            DateTime vDate;
            decimal vAmount;
            GetClaimInfo(vExpFuelReqMastId, out vEmpName, out vDate, out vAmount);
            string vEmail = ocExpDBH.GetEmpEmailById(pEmpId);
            if (ocExpDBH.ErrorFlag)
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
            string vBody = ocAddExp.NotiMailBody(cReqName, vDate, vType, decimal.Zero, (int)NotifyTypes.Approved);
            if (!ocAddExp.AddNotification(vExpFuelReqMastId, pUserId, pEmpId, vEmpName, vDate.ToString("dd/MM/yyyy"), 1, cReqName, vEmail,
                "Approved " + cReqName + " request", vBody, vAppWebFlag, vExpFuelReqMastId, vType))
            {
                throw new Exception(ocAddExp.ErrorLog);
            }
            return vExpFuelReqMastId;
        }

        // As Add_BPNumber.AddPendingNotification: the claimant's own submission goes to the
        // highest priority, an approver's approval to the level below (nobody for a user outside
        // the chain).
        private void AddPendingNotification(int vExpFuelReqMastId, int pEmpId, int pUserId, int vType, int vAppWebFlag)
        {
            DataTable dt = ocExpDBH.GetApproverEmpList(pEmpId, vType);
            if (dt == null)
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
            int vPriority = GetPriority(dt, pUserId) - 1;
            if (pEmpId == pUserId)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    vPriority = Math.Max(vPriority, Convert.ToInt32(dr["Priority"]));
                }
            }

            string vEmpName;
            DateTime vDate;
            decimal vAmount;
            GetClaimInfo(vExpFuelReqMastId, out vEmpName, out vDate, out vAmount);
            string vBody = ocAddExp.NotiMailBody(cReqName, vDate, vType, vAmount, (int)NotifyTypes.New_request);
            foreach (DataRow dr in dt.Select("Priority=" + vPriority))
            {
                if (!ocAddExp.AddNotification(vExpFuelReqMastId, pUserId, Convert.ToInt32(dr["EmployeeID"]), vEmpName, vDate.ToString("dd/MM/yyyy"), 0, cReqName,
                    Convert.ToString(dr["Email"]), "New " + cReqName + " request", vBody, vAppWebFlag, vExpFuelReqMastId, vType))
                {
                    throw new Exception(ocAddExp.ErrorLog);
                }
            }
        }

        // Claimant name (sp_GetCreditCardData), total and date (spGetCreditCardAmtById) for the notices.
        private void GetClaimInfo(int vExpFuelReqMastId, out string vEmpName, out DateTime vDate, out decimal vAmount)
        {
            vEmpName = "";
            vDate = DateTime.Now;
            vAmount = decimal.Zero;
            DataTable dtData = ocCCDBH.GetCreditCardData(vExpFuelReqMastId);
            if (dtData == null)
            {
                throw new Exception(ocCCDBH.ErrorLog);
            }
            foreach (DataRow dr in dtData.Rows)
            {
                vEmpName = Convert.ToString(dr["EmpName"]);
            }
            DataTable dtAmt = ocCCDBH.GetCreditCardAmtById(vExpFuelReqMastId);
            if (dtAmt == null)
            {
                throw new Exception(ocCCDBH.ErrorLog);
            }
            foreach (DataRow dr in dtAmt.Rows)
            {
                vAmount = Convert.ToDecimal(dr["CreditCardAmt"]);
                vDate = Convert.ToDateTime(dr["Date"]);
            }
        }

        // Priority of an employee in the approver list, -1 when not in it.
        private static int GetPriority(DataTable dtApp, int vEmpId)
        {
            int vPriority = -1;
            foreach (DataRow dr in dtApp.Select("EmployeeID=" + vEmpId))
            {
                vPriority = Convert.ToInt32(dr["Priority"]);
            }
            return vPriority;
        }

        // Copies a receipt from the temp folder to vFilePath + AccountId\EmpId, as Add_Exp.Pending:
        // vFilePath ends with a separator, a file already there is kept, and a name that resolves
        // outside either folder is refused.
        private void CopyDoc(string vDoc, int pEmpId, string vTempPath, string vFilePath)
        {
            if (vDoc == "")
            {
                return;
            }
            string destinationFolder = vFilePath + cAccountId + "\\" + pEmpId;
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }
            string fnldest = destinationFolder + @"\" + vDoc;
            if (!Add_Exp.IsWithinFolder(destinationFolder, fnldest))
            {
                throw new Exception("Invalid file name : " + vDoc);
            }
            string tempfnl = string.Empty;
            if (vTempPath != "")
            {
                tempfnl = vTempPath + @"\" + vDoc;
                if (!Add_Exp.IsWithinFolder(vTempPath, tempfnl))
                {
                    throw new Exception("Invalid file name : " + vDoc);
                }
            }
            if (!File.Exists(fnldest))
            {
                File.Copy(tempfnl, fnldest, true);
            }
        }

        // JSON values: an absent key, null or "" reads as "", 0 or 1900-01-01; text is read in
        // the current culture, as the siblings read theirs.
        private static string GetStr(JsonObject job, string key)
        {
            return job.Contains(key) ? Convert.ToString(job[key]) : "";
        }

        private static int GetInt(JsonObject job, string key)
        {
            return GetStr(job, key) == "" ? 0 : Convert.ToInt32(GetStr(job, key));
        }

        private static double GetDouble(JsonObject job, string key)
        {
            return GetStr(job, key) == "" ? 0 : Convert.ToDouble(GetStr(job, key));
        }

        private static DateTime GetDate(JsonObject job, string key)
        {
            return GetStr(job, key) == "" ? new DateTime(1900, 1, 1) : Convert.ToDateTime(GetStr(job, key));
        }
    }
}
