using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Jayrock.Json;
using Jayrock.Json.Conversion;

/*
 * Description : Credit card claims (request type 6). Saves the claim lines posted as JSON and runs
 *               the approval chain and its notices, in the manner of Add_Exp, Add_Fuel and
 *               Add_BPNumber.
 */

namespace BeldeRix
{
    /// <summary>
    /// Credit card claims. setCreditCardJson resets the error state first, catches every exception,
    /// sets ErrorFlag and ErrorLog, and returns 0 instead of throwing.
    /// </summary>
    public class CreditCard
    {
        CreditCardDBHelper ocCCDBH;
        ExpDataHelper ocExpDBH;
        Add_Exp ocAddExp;
        private int cAccountId;
        private bool cErrorFlag;
        private string cErrorLog;

        // Request name shown in the notices and mails.
        private const string cReqName = "Credit Card";

        // Action log value of an approval at the approver's level. The readers of the log
        // (sp_GetCreditCardActionStatus, sp_GetAllCCDetActionStatusByExpFuelId) take 3 to mean
        // "this level has acted": the grids then hide the buttons and the same-level check below
        // refuses a second approval.
        private const int cActApproved = 3;
        // Action log value of a decline, the same as the master status it sets.
        private const int cActDeclined = 2;

        // Item flag of a line to be dropped: left out of the total and not copied, as in Add_Exp.
        private const int cItemDelete = 3;

        private DateTime vDefaultDate = new DateTime(1900, 1, 1);

        // One claim line as read from the JSON Items array.
        private class CardLine
        {
            public int CredCardId;
            public DateTime Date;
            public string Description;
            public double Amount;
            public double Vat;
            public double Gross;
            public int VatNil;
            public int CategoryId;
            public int RechargeTo;
            public string FileName;
            public int UploadDocFlag;
            public int Flag;
        }

        //Constructor of the class
        public CreditCard(int AccountId)
        {
            cAccountId = AccountId;
            ocCCDBH = new CreditCardDBHelper(AccountId);
            ocExpDBH = new ExpDataHelper(AccountId);
            ocAddExp = new Add_Exp(AccountId);
        }

        //Method to clear the errors occured in the class
        private void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        //Property to Hold Short Description of the error
        public bool ErrorFlag
        {
            get { return cErrorFlag; }
        }

        //Property to Hold the complete error log description
        public string ErrorLog
        {
            get { return cErrorLog; }
        }

        /// <summary>
        /// Saves or acts on a credit card claim and returns its request master id; -1 when the
        /// request has already been processed; 0 with ErrorFlag set on failure (0 without the flag
        /// for Flag 6, which does nothing). pEmpId is the claimant, pUserId the user acting.
        /// JSON read:
        ///   ExpFuelReqMastId  request master id; 0 or absent for a new claim.
        ///   Flag              1 submit, 2 audit (an approver saves the lines, then approves),
        ///                     3 decline, 4 approve, 5 resubmit after correction, 6 no action.
        ///   Items             card lines, read for flags 1, 2 and 5 only, each with the names the
        ///                     credit card grids show: CredCardId (or Id) card line id, Date,
        ///                     Description, Amount, Vat, Gross_amt, Vat_Nil, CategoryId,
        ///                     ReCharge_To, FileName, UploadDocFlag, Flag (3 drops the line).
        /// A FileName is copied from vTempPath to vFilePath + AccountId\EmpId unless already there.
        /// Dates may be dd-MM-yyyy, dd/MM/yyyy or yyyy-MM-dd (with or without a time).
        /// </summary>
        public int setCreditCardJson(string pJson, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType, int vAppWebFlag)
        {
            try
            {
                ClearErrors();

                JsonObject jobval = JsonConvert.Import<JsonObject>(pJson);
                int vExpFuelReqMastId = GetInt(jobval, "ExpFuelReqMastId");
                int vFlag = GetInt(jobval, "Flag");

                if (vFlag < (int)enumApprovalStatus.Pending || vFlag > (int)enumApprovalStatus.Complete)
                {
                    throw new Exception("Unknown flag " + vFlag);
                }
                if (vFlag == (int)enumApprovalStatus.Complete)
                {
                    return 0;
                }

                List<CardLine> lines = new List<CardLine>();
                if (vFlag == (int)enumApprovalStatus.Pending || vFlag == (int)enumApprovalStatus.Audit || vFlag == (int)enumApprovalStatus.Correction)
                {
                    lines = ReadLines(jobval);
                }
                if ((vFlag == (int)enumApprovalStatus.Pending || vFlag == (int)enumApprovalStatus.Correction) && lines.Count == 0)
                {
                    throw new Exception("No credit card lines to save");
                }

                // Master status 1 (approved) or 2 (declined) closes the request; 4 (sent back for
                // correction) closes it to every action but the correction itself.
                if (vExpFuelReqMastId != 0)
                {
                    DataTable dtStatus = ocExpDBH.GetStatusByExpFuelId(vExpFuelReqMastId);
                    if (dtStatus == null)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                    int vStatus = 0;
                    foreach (DataRow dr in dtStatus.Rows)
                    {
                        vStatus = Convert.ToInt32(dr["Status"]);
                    }
                    if (vStatus == 1 || vStatus == 2 || (vStatus == 4 && vFlag != (int)enumApprovalStatus.Correction))
                    {
                        return -1;
                    }
                }

                DataTable dtApp = ocExpDBH.GetApproverEmpList(pEmpId, vType);
                if (dtApp == null)
                {
                    throw new Exception(ocExpDBH.ErrorLog);
                }
                int vUserPriority = GetPriority(dtApp, pUserId);

                // Same-level check: once an approver of the user's priority has approved, nobody
                // else of that priority may act again.
                if (vExpFuelReqMastId != 0 && vFlag != (int)enumApprovalStatus.Correction && vUserPriority != -1)
                {
                    DataTable dtActs = ocExpDBH.GetAllCCdetActStatusBpNoByExpFuelId(vExpFuelReqMastId);
                    if (dtActs == null)
                    {
                        throw new Exception(ocExpDBH.ErrorLog);
                    }
                    foreach (DataRow dr in dtActs.Rows)
                    {
                        if (Convert.ToInt32(dr["Status"]) == cActApproved && GetPriority(dtApp, Convert.ToInt32(dr["EmpId"])) == vUserPriority)
                        {
                            return -1;
                        }
                    }
                }

                // Only the approvers of the claimant may approve or decline, unless no chain is set.
                if ((vFlag == (int)enumApprovalStatus.Audit || vFlag == (int)enumApprovalStatus.Decline || vFlag == (int)enumApprovalStatus.Approve)
                    && dtApp.Rows.Count > 0 && vUserPriority == -1)
                {
                    throw new Exception("User " + pUserId + " is not an approver of this request");
                }

                int vRetMastId = vExpFuelReqMastId;
                switch (vFlag)
                {
                    case (int)enumApprovalStatus.Pending:
                        vRetMastId = SaveLines(lines, vExpFuelReqMastId, pEmpId, pUserId, vTempPath, vFilePath, vType);
                        NotifyApprovers(GetFirstLevel(dtApp), vRetMastId, pUserId, vType, vAppWebFlag);
                        break;
                    case (int)enumApprovalStatus.Audit:
                        if (lines.Count > 0)
                        {
                            vRetMastId = SaveLines(lines, vExpFuelReqMastId, pEmpId, pUserId, vTempPath, vFilePath, vType);
                        }
                        Approve(dtApp, vUserPriority, vRetMastId, pEmpId, pUserId, vType, vAppWebFlag);
                        break;
                    case (int)enumApprovalStatus.Decline:
                        Decline(vRetMastId, pUserId);
                        break;
                    case (int)enumApprovalStatus.Approve:
                        Approve(dtApp, vUserPriority, vRetMastId, pEmpId, pUserId, vType, vAppWebFlag);
                        break;
                    case (int)enumApprovalStatus.Correction:
                        vRetMastId = Correction(lines, vExpFuelReqMastId, pEmpId, pUserId, vTempPath, vFilePath, vType);
                        NotifyApprovers(GetFirstLevel(dtApp), vRetMastId, pUserId, vType, vAppWebFlag);
                        break;
                }
                return vRetMastId;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "setCreditCardJson : " + ex.Message;
                return 0;
            }
        }

        // Saves the lines through sp_AddCreditCardMast; the first call creates the request master
        // when vExpFuelReqMastId is 0 and the others attach to the id it returns. A new claim that
        // fails part way is deleted again, so no half saved request is left behind.
        private int SaveLines(List<CardLine> lines, int vExpFuelReqMastId, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType)
        {
            int vRetMastId = vExpFuelReqMastId;
            try
            {
                foreach (CardLine line in lines)
                {
                    if (line.Flag != cItemDelete)
                    {
                        CopyAttachment(line.FileName, pEmpId, vTempPath, vFilePath);
                    }

                    DataTable dt = ocCCDBH.AddCreditCard(pUserId, line.Description, line.Amount, line.Flag, pEmpId, line.Vat, line.Gross, line.FileName, line.VatNil,
                        line.CategoryId, line.RechargeTo, line.Date, vRetMastId, line.UploadDocFlag, vType, line.CredCardId);
                    if (dt == null)
                    {
                        throw new Exception(ocCCDBH.ErrorLog);
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        vRetMastId = Convert.ToInt32(dr["Id"]);
                    }
                }
                if (vRetMastId == 0)
                {
                    throw new Exception("sp_AddCreditCardMast returned no request id");
                }

                UpdateTotal(vRetMastId, lines);
                return vRetMastId;
            }
            catch (Exception)
            {
                if (vExpFuelReqMastId == 0 && vRetMastId > 0)
                {
                    ocCCDBH.DeleteCreditCardRequest(vRetMastId);
                }
                throw;
            }
        }

        // Resubmission after correction, as in Add_BPNumber: the request is reopened (status 0)
        // under the id spUpdateExpFuelReqStatusType returns and the lines are moved onto it.
        private int Correction(List<CardLine> lines, int vExpFuelReqMastId, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType)
        {
            if (vExpFuelReqMastId == 0)
            {
                throw new Exception("No credit card request to correct");
            }

            // The request keeps its date.
            DateTime vDate = ocExpDBH.GetExpFuelReqMastDateById(vExpFuelReqMastId);
            if (ocExpDBH.ErrorFlag)
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }

            int vNewMastId = ocExpDBH.UpdateExpFuelReqStatusType(vExpFuelReqMastId, 0, vType, vDate, pUserId, pEmpId, "", decimal.Zero);
            if (vNewMastId == 0)
            {
                throw new Exception(ocExpDBH.ErrorFlag ? ocExpDBH.ErrorLog : "spUpdateExpFuelReqStatusType returned no request id");
            }

            foreach (CardLine line in lines)
            {
                if (line.Flag != cItemDelete)
                {
                    CopyAttachment(line.FileName, pEmpId, vTempPath, vFilePath);
                }

                if (!ocCCDBH.UpdateCreditCardDetails(pUserId, line.Description, line.Amount, line.Flag, pEmpId, line.Vat, line.Gross, line.FileName, line.VatNil,
                    line.CategoryId, line.RechargeTo, line.Date, vExpFuelReqMastId, line.UploadDocFlag, vType, vNewMastId))
                {
                    throw new Exception(ocCCDBH.ErrorLog);
                }
            }

            UpdateTotal(vNewMastId, lines);
            return vNewMastId;
        }

        // The request total is the sum of the line amounts, dropped lines left out.
        private void UpdateTotal(int vExpFuelReqMastId, List<CardLine> lines)
        {
            double vTotAmt = 0;
            foreach (CardLine line in lines)
            {
                if (line.Flag != cItemDelete)
                {
                    vTotAmt = vTotAmt + line.Amount;
                }
            }
            if (!ocExpDBH.UpdateTotalAmtById(vExpFuelReqMastId, Convert.ToDecimal(vTotAmt), 0))
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
        }

        // Logs the approval. The chain runs from the highest priority down
        // (Add_Exp.AddPendingNotification): the approvers one priority below the user are told next,
        // and when there are none the request is approved and the claimant is told.
        private void Approve(DataTable dtApp, int vUserPriority, int vExpFuelReqMastId, int pEmpId, int pUserId, int vType, int vAppWebFlag)
        {
            if (vExpFuelReqMastId == 0)
            {
                throw new Exception("No credit card request to approve");
            }
            if (!ocCCDBH.StoreCreditCardActionLog(pUserId, cActApproved, vExpFuelReqMastId))
            {
                throw new Exception(ocCCDBH.ErrorLog);
            }

            DataRow[] drNext = dtApp.Select("Priority=" + (vUserPriority - 1));
            if (drNext.Length > 0)
            {
                NotifyApprovers(drNext, vExpFuelReqMastId, pUserId, vType, vAppWebFlag);
                return;
            }

            // The status is set before the notice, whose text Add_Exp.GetMessage takes from it.
            if (!ocExpDBH.UpdateExpFuelReqStatus(vExpFuelReqMastId, 1))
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

            string vBody = ocAddExp.NotiMailBody(cReqName, vDate, vType, decimal.Zero, 2);
            if (!ocAddExp.AddNotification(vExpFuelReqMastId, pUserId, pEmpId, vEmpName, vDate.ToString("dd/MM/yyyy"), 1, cReqName, vEmail,
                "Approved " + cReqName + " request", vBody, vAppWebFlag, vExpFuelReqMastId, vType))
            {
                throw new Exception(ocAddExp.ErrorLog);
            }
        }

        private void Decline(int vExpFuelReqMastId, int pUserId)
        {
            if (vExpFuelReqMastId == 0)
            {
                throw new Exception("No credit card request to decline");
            }
            if (!ocCCDBH.StoreCreditCardActionLog(pUserId, cActDeclined, vExpFuelReqMastId))
            {
                throw new Exception(ocCCDBH.ErrorLog);
            }
            if (!ocExpDBH.UpdateExpFuelReqStatus(vExpFuelReqMastId, 2))
            {
                throw new Exception(ocExpDBH.ErrorLog);
            }
        }

        // Sends the "new request" notice and mail to each approver given.
        private void NotifyApprovers(DataRow[] drApprovers, int vExpFuelReqMastId, int pUserId, int vType, int vAppWebFlag)
        {
            if (drApprovers.Length == 0)
            {
                return;
            }

            string vEmpName;
            DateTime vDate;
            decimal vAmount;
            GetClaimInfo(vExpFuelReqMastId, out vEmpName, out vDate, out vAmount);

            string vSubject = "New " + cReqName + " request";
            string vBody = ocAddExp.NotiMailBody(cReqName, vDate, vType, vAmount, 1);
            foreach (DataRow dr in drApprovers)
            {
                if (!ocAddExp.AddNotification(vExpFuelReqMastId, pUserId, Convert.ToInt32(dr["EmployeeID"]), vEmpName, vDate.ToString("dd/MM/yyyy"), 0, cReqName,
                    Convert.ToString(dr["Email"]), vSubject, vBody, vAppWebFlag, vExpFuelReqMastId, vType))
                {
                    throw new Exception(ocAddExp.ErrorLog);
                }
            }
        }

        // Claimant name (sp_GetCreditCardData), and the amount and date of the claim
        // (spGetCreditCardAmtById, summed over its rows) for the notices.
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
                if (dr["CreditCardAmt"] != DBNull.Value)
                {
                    vAmount = vAmount + Convert.ToDecimal(dr["CreditCardAmt"]);
                }
                if (dr["Date"] != DBNull.Value)
                {
                    vDate = Convert.ToDateTime(dr["Date"]);
                }
            }
        }

        // Approvers of the highest priority, who act first on a new or corrected request.
        private static DataRow[] GetFirstLevel(DataTable dtApp)
        {
            int vTop = 0;
            foreach (DataRow dr in dtApp.Rows)
            {
                vTop = Math.Max(vTop, Convert.ToInt32(dr["Priority"]));
            }
            return dtApp.Select("Priority=" + vTop);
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

        private List<CardLine> ReadLines(JsonObject jobval)
        {
            List<CardLine> lines = new List<CardLine>();
            if (!jobval.Contains("Items") || jobval["Items"] == null)
            {
                return lines;
            }

            JsonArray jItems = JsonConvert.Import<JsonArray>(jobval["Items"].ToString());
            foreach (JsonObject job in jItems)
            {
                CardLine line = new CardLine();
                // The grids show the card line id as Id.
                line.CredCardId = job.Contains("CredCardId") ? GetInt(job, "CredCardId") : GetInt(job, "Id");
                line.Date = GetDate(job, "Date");
                line.Description = GetStr(job, "Description");
                line.Amount = GetDouble(job, "Amount");
                line.Vat = GetDouble(job, "Vat");
                line.Gross = GetDouble(job, "Gross_amt");
                line.VatNil = GetInt(job, "Vat_Nil");
                line.CategoryId = GetInt(job, "CategoryId");
                line.RechargeTo = GetInt(job, "ReCharge_To");
                line.FileName = GetStr(job, "FileName");
                line.UploadDocFlag = GetInt(job, "UploadDocFlag");
                line.Flag = GetInt(job, "Flag");
                lines.Add(line);
            }
            return lines;
        }

        // Copies an attachment from the temp folder to vFilePath + AccountId\EmpId (Add_Exp).
        // vFilePath must end with a separator. A file already there is kept.
        private void CopyAttachment(string vDoc, int pEmpId, string vTempPath, string vFilePath)
        {
            if (vDoc == "")
            {
                return;
            }

            string vDestFolder = vFilePath + cAccountId + "\\" + pEmpId;
            string vDest = vDestFolder + @"\" + vDoc;
            if (!IsWithinFolder(vDestFolder, vDest))
            {
                throw new Exception("Invalid file name : " + vDoc);
            }
            if (File.Exists(vDest))
            {
                return;
            }

            if (string.IsNullOrEmpty(vTempPath))
            {
                throw new Exception("Attachment not found : " + vDoc);
            }
            string vSource = vTempPath + @"\" + vDoc;
            if (!IsWithinFolder(vTempPath, vSource))
            {
                throw new Exception("Invalid file name : " + vDoc);
            }

            if (!Directory.Exists(vDestFolder))
            {
                Directory.CreateDirectory(vDestFolder);
            }
            File.Copy(vSource, vDest, true);
        }

        // Same check as Add_Exp.IsWithinFolder: rejects names such as "..\x.pdf".
        private static bool IsWithinFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        // JSON readers: an absent key, null or "" gives "", 0 or 1900-01-01. Numbers sent as text
        // are read in the current culture, as the grids write them.
        private static string GetStr(JsonObject job, string key)
        {
            if (!job.Contains(key) || job[key] == null)
            {
                return "";
            }
            return Convert.ToString(job[key]).Trim();
        }

        private static int GetInt(JsonObject job, string key)
        {
            string val = GetStr(job, key);
            return val == "" ? 0 : Convert.ToInt32(job[key]);
        }

        private static double GetDouble(JsonObject job, string key)
        {
            string val = GetStr(job, key);
            return val == "" ? 0 : Convert.ToDouble(job[key]);
        }

        private DateTime GetDate(JsonObject job, string key)
        {
            string val = GetStr(job, key);
            if (val == "")
            {
                return vDefaultDate;
            }

            // The grids write dd-MM-yyyy (GetCredCardCompInComData) and dd/MM/yyyy
            // (GetCreditCardData); anything else is read in the current culture.
            string[] formats = { "dd-MM-yyyy", "dd/MM/yyyy", "yyyy-MM-dd", "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss" };
            DateTime vDate;
            if (DateTime.TryParseExact(val, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out vDate))
            {
                return vDate;
            }
            return Convert.ToDateTime(val);
        }
    }
}
