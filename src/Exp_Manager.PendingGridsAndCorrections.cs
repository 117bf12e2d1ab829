/*
 * Builds XML files for the expense and fuel request screens and records correction requests,
 * fetching and storing request data through ocExpDB. The grid methods fetch request rows and keep
 * those whose STATUS equals the requested status. They save each kept row under an ExpenseFuels
 * root that carries a TeamRequest.xslt stylesheet instruction, and the pending variant also drops
 * rows where the current user is not next in the approval order. StoreExpFuelCorrection writes a
 * note, sets status 4 and logs the action, and GetExpFuelCorrection reads those notes back into a
 * Corrections file. Each public method calls ClearErrors first and, on any exception, sets
 * cErrorFlag and cErrorLog with its own name as prefix instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace BeldeRix
{
public partial class Exp_Manager
        {
            #region User Defined Function

        /// <summary>
        /// Writes the grid of requests with status pstatus that are waiting on vUserId, and returns
        /// true once the file at pFilePath is saved. For each row it loads the user's action
        /// status, the claimant's approval list and the last action log entry, and keeps the row
        /// only when the user's priority is next in turn. Any exception, from ocExpDB, a conversion
        /// or the file system, makes it return false with the message in cErrorLog.
        /// </summary>
        public bool GetExpenseFuelGridsPendingNew(string pFilePath, int plimit, int ppageno, int pstatus, int vUserId, string vSearchString, string vMode)
        {
            try
            {
                ClearErrors();
                // A null table means the fetch failed, and its message comes from
                // ocExpDB.ErrorLog. Status, paging, user, mode and search text are all passed to
                // the fetch; the only filter applied in this method is the STATUS filter below.
                DataTable dt = ocExpDB.GetExpenseFuelRequests(pstatus, plimit, ppageno, vUserId, vMode, vSearchString);
                if (dt == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                int iTotal = 0;
                DataRow[] result = null;

                // Every branch applies the same filter, so result holds the rows whose STATUS
                // equals pstatus for any value. For example, pstatus 4 keeps only rows with STATUS
                // 4. A table without a STATUS column makes Select throw, which ends in the catch.
                if (pstatus == 1)
                {
                    result = dt.Select("STATUS = " + pstatus);
                }
                else if (pstatus == 0) // Get Pendding Request
                {
                    result = dt.Select("STATUS = " + pstatus);
                }
                else if (pstatus == 2)
                {
                    result = dt.Select("STATUS = " + pstatus);
                }
                else
                {
                    result = dt.Select("STATUS = " + pstatus);
                }

                // The old file is removed before the new document is built. If anything below
                // throws, no file is left at pFilePath.
                if (File.Exists(pFilePath))
                {
                    File.Delete(pFilePath);
                }

                // Nodes are appended in this order: declaration, stylesheet instruction, then the
                // single root element. XmlDocument accepts only one root element, so everything
                // later is added under oRoot.
                XmlDocument oXmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                oXmlDoc.AppendChild(xmldecl);

                //Create the processing instruction using oXmlDoc.CreateProcessingInstruction
                XmlProcessingInstruction xmlstyle = null;
                string vXSLFilename = "type='text/xsl' href='TeamRequest.xslt'";
                xmlstyle = oXmlDoc.CreateProcessingInstruction("xml-stylesheet", vXSLFilename);


                oXmlDoc.AppendChild(xmlstyle);

                //Create the root element
                XmlElement oRoot = oXmlDoc.CreateElement("ExpenseFuels");
                oXmlDoc.AppendChild(oRoot);

                // iTotal is not changed anywhere in this method, so TotalRec is always written as
                // 0.
                XmlElement oTotalRec = oXmlDoc.CreateElement("TotalRec");
                oTotalRec.InnerText = Convert.ToString(iTotal);
                oRoot.AppendChild(oTotalRec);

                // AccountId comes from the class's cAccountId, not from the fetched rows, so it is
                // the same for the whole file.
                XmlElement oConpanyId = oXmlDoc.CreateElement("AccountId");
                oConpanyId.InnerText = cAccountId.ToString();
                oRoot.AppendChild(oConpanyId);

                // Status 0, 1, 2 and 4 each map to a GridStatus text. Any other status, such as 3,
                // adds no GridStatus element.
                if (pstatus == 0)
                {
                    XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                    GridState.InnerText = "Pendding";
                    oRoot.AppendChild(GridState);
                }
                else if (pstatus == 1)
                {
                    XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                    GridState.InnerText = "Approved";
                    oRoot.AppendChild(GridState);
                }
                else if (pstatus == 2)
                {
                    XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                    GridState.InnerText = "Declined";
                    oRoot.AppendChild(GridState);
                }
                else if (pstatus == 4)
                {
                    XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                    GridState.InnerText = "Corrections";
                    oRoot.AppendChild(GridState);
                }

                // An empty result skips the loop. The saved file then holds only TotalRec,
                // AccountId and, for a mapped status, GridStatus.
                if (result.Length != 0)
                {
                    foreach (DataRow dr in result)
                    {
                        // isNextApprover starts false and is set true only by the two priority
                        // checks below; rows where it stays false add nothing to the XML. The
                        // integer, date and amount reads use Convert, so a DBNull in any of those
                        // columns throws and the whole method returns false. Text columns convert
                        // DBNull to an empty string.
                        bool isNextApprover = false;
                        int vExpFuelReqId = Convert.ToInt32(dr["ExpFuelReqId"]);
                        int vEmpId = Convert.ToInt32(dr["EmpId"]);
                        string vEmpCode = Convert.ToString(dr["EmpCode"]);
                        string FirstName = Convert.ToString(dr["FirstName"]);
                        string LastName = Convert.ToString(dr["LastName"]);
                        int vExpFuelId = Convert.ToInt32(dr["ExpFuelId"]);
                        DateTime vExpDate = Convert.ToDateTime(dr["ExpFuelDate"]);
                        int vExpStatus = Convert.ToInt32(dr["STATUS"]);
                        int vReqType = Convert.ToInt32(dr["ReqType"]);
                        double vExpFuelAmt = Convert.ToDouble(dr["ExpFuelAmt"]);
                        int vJobroleId = Convert.ToInt32(dr["JobRoleId"]);
                        string vJobroleName = Convert.ToString(dr["JobRoleName"]);
                        // A return of -2 is treated as an error only when ocExpDB.ErrorFlag is
                        // set. Otherwise -2 passes through and later yields approval_flag 1.
                        int vActionStatus = ocExpDB.GetActionStatus(vUserId, vExpFuelReqId, vReqType);
                        if (vActionStatus == -2)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }
                        // The approval list is loaded per claimant (vEmpId) and request type, so
                        // several rows for the same employee and type each reload the same list. A
                        // null table with the error flag clear reaches dtList.Select below, which
                        // throws, and the method returns false through the catch.
                        DataTable dtList = ocExpDB.GetApprovalList(vEmpId, vReqType);
                        if (dtList == null)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }

                        // userPriority stays 0 when vUserId is not in the approval list for this
                        // claimant and request type. Since priorities in the list are compared
                        // directly, a user who is not listed can only match when a priority of 0
                        // appears there.
                        int userPriority = 0;
                        DataRow[] approvalUser = dtList.Select("EmpId='" + vUserId + "'");
                        if (approvalUser.Length != 0)
                        {
                            // When the user appears in several list rows, the loop leaves
                            // userPriority at the Priority of the last one.
                            foreach (DataRow dr1 in approvalUser)
                            {
                                userPriority = Convert.ToInt32(dr1["Priority"]);
                            }
                        }
                        DataTable loglist = null;
                        // Only the last row of the log counts, because the loop below overwrites
                        // ActionBy and ActionByStatus on each pass. With rows for actors 7 and
                        // then 9, lastActionBy ends as 9. A null table with the error flag clear
                        // is skipped by the null check, leaving lastActionBy at 0.
                        loglist = ocExpDB.GetLastActionLog(vEmpId, vExpFuelReqId, vReqType);
                        if (loglist == null)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }
                        // highestPriority is filled only when lastActionBy is 0, meaning the log
                        // had no rows or its last ActionBy was 0.
                        int highestPriority = 0;
                        int lastActionBy = 0;
                        int lastActionStatus = -1;
                        if (loglist != null)
                        {
                            foreach (DataRow dr1 in loglist.Rows)
                            {
                                lastActionBy = Convert.ToInt32(dr1["ActionBy"]);
                                lastActionStatus = Convert.ToInt32(dr1["ActionByStatus"]);
                            }
                        }
                        int lastActionByPriority = 0;
                        if (lastActionBy != 0)
                        {
                            // A last actor who is not in the current approval list leaves
                            // lastActionByPriority at 0, so neither branch below sets isNextApprover
                            // and the request is left out of the grid.
                            DataRow[] approvalUser2 = dtList.Select("EmpId='" + lastActionBy + "'");
                            if (approvalUser2.Length != 0)
                            {
                                // When the last actor has several rows in the list, the Priority
                                // of the last one is kept, as for the user above.
                                foreach (DataRow dr1 in approvalUser2)
                                {
                                    lastActionByPriority = Convert.ToInt32(dr1["Priority"]);
                                }
                            }
                        }
                        else
                        {
                            // With no prior action, the first approver is whoever holds the
                            // highest Priority. ToTable(true, "Priority") keeps the distinct
                            // priorities, they are sorted in descending order, and the first one
                            // is taken. For list priorities 1, 2 and 3 the value is 3, so only a
                            // user at priority 3 sees the request.
                            DataView view = new DataView(dtList);
                            System.Data.DataTable distinctValues = view.ToTable(true, "Priority");
                            DataView dv = distinctValues.DefaultView;
                            dv.Sort = "Priority DESC";
                            DataTable Sorted_table = dv.ToTable();


                            // The loop stops after one row. An empty approval list leaves
                            // highestPriority at 0, which equals the userPriority of any user, so
                            // with no list rows and no log every request passes.
                            foreach (DataRow dr1 in Sorted_table.Rows)
                            {
                                highestPriority = Convert.ToInt32(dr1["Priority"]);
                                break;
                            }
                            // Only the value is compared, so several users sharing the top
                            // priority all see the request.
                            if (highestPriority == userPriority)
                            {
                                isNextApprover = true;
                            }
                        }
                        // After an action, the next approver is one step lower: the user passes
                        // when userPriority equals lastActionByPriority - 1. With the last actor
                        // at 3, a user at 2 passes. With the last actor at 1, 1 - 1 = 0, so a user
                        // missing from the list, whose priority stays 0, also passes.
                        if (lastActionByPriority != 0)
                        {
                            if (userPriority == lastActionByPriority - 1)
                            {
                                isNextApprover = true;
                            }
                        }
                        // Each kept request becomes one ExpenseFuel element under the root. Its
                        // children come in the same fixed order that GetExpenseFuelGrids writes.
                        if (isNextApprover == true)
                        {
                            XmlNode oExpense = oXmlDoc.CreateElement("ExpenseFuel");
                            oRoot.AppendChild(oExpense);

                            XmlNode oExpReqId = oXmlDoc.CreateElement("ExpReqId");
                            oExpReqId.InnerText = Convert.ToString(vExpFuelReqId);
                            oExpense.AppendChild(oExpReqId);

                            XmlNode oApprovalFlag = oXmlDoc.CreateElement("approval_flag");
                            // approval_flag is 0 only when GetActionStatus returned 3. Every other
                            // value, including a -2 that did not raise, writes 1.
                            if (vActionStatus == 3)
                            {
                                oApprovalFlag.InnerText = "0";
                            }
                            else
                            {
                                oApprovalFlag.InnerText = "1";
                            }
                            oExpense.AppendChild(oApprovalFlag);

                            XmlNode oEmpId = oXmlDoc.CreateElement("EmpId");
                            oEmpId.InnerText = Convert.ToString(vEmpId);
                            oExpense.AppendChild(oEmpId);

                            XmlNode oEmpCode = oXmlDoc.CreateElement("EmpCode");
                            oEmpCode.InnerText = vEmpCode;
                            oExpense.AppendChild(oEmpCode);

                            XmlNode oFirstName = oXmlDoc.CreateElement("FirstName");
                            oFirstName.InnerText = FirstName;
                            oExpense.AppendChild(oFirstName);

                            XmlNode oLastName = oXmlDoc.CreateElement("LastName");
                            oLastName.InnerText = LastName;
                            oExpense.AppendChild(oLastName);

                            // The element is named ExPId and carries the row's ExpFuelId, which
                            // differs from ExpReqId above.
                            XmlNode oExpId = oXmlDoc.CreateElement("ExPId");
                            oExpId.InnerText = Convert.ToString(vExpFuelId);
                            oExpense.AppendChild(oExpId);

                            XmlNode oExpDate = oXmlDoc.CreateElement("ExpDate");
                            // The format is day-month-year with two-digit day and month joined by
                            // literal dashes, and the time part is dropped.
                            oExpDate.InnerText = vExpDate.ToString("dd-MM-yyyy");
                            oExpense.AppendChild(oExpDate);

                            XmlNode oExpStatus = oXmlDoc.CreateElement("Status");
                            oExpStatus.InnerText = vExpStatus.ToString();
                            oExpense.AppendChild(oExpStatus);

                            // ReqType gets a display name for the six ExpFuelEnum values checked
                            // here. Any other number leaves the name empty, while ReqTypeId below
                            // still carries the raw number.
                            string vReqTypeName = "";
                            if (vReqType == (int)ExpFuelEnum.ReqType.Expense)
                            {
                                vReqTypeName = "Expense";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                            {
                                vReqTypeName = "Fuel";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                            {
                                vReqTypeName = "Petty Cash";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CarDetails)
                            {
                                vReqTypeName = "Car Details";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                            {
                                vReqTypeName = "BP Number";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                            {
                                vReqTypeName = "Credit Card";
                            }

                            XmlNode oReqType = oXmlDoc.CreateElement("ReqType");
                            oReqType.InnerText = vReqTypeName;
                            oExpense.AppendChild(oReqType);

                            XmlNode oReqTypeId = oXmlDoc.CreateElement("ReqTypeId");
                            oReqTypeId.InnerText = Convert.ToString(vReqType);
                            oExpense.AppendChild(oReqTypeId);

                            XmlNode oFuelAmnt = oXmlDoc.CreateElement("ExpFuelAmt");
                            // The amount always shows two decimals, so 12.5 becomes 12.50, using
                            // the current culture's decimal separator.
                            oFuelAmnt.InnerText = vExpFuelAmt.ToString("0.00");
                            oExpense.AppendChild(oFuelAmnt);

                            XmlNode oJobRoleId = oXmlDoc.CreateElement("JobRoleId");
                            oJobRoleId.InnerText = Convert.ToString(vJobroleId);
                            oExpense.AppendChild(oJobRoleId);

                            XmlNode oJobRoleName = oXmlDoc.CreateElement("JobRoleName");
                            oJobRoleName.InnerText = vJobroleName;
                            oExpense.AppendChild(oJobRoleName);
                        }
                    }
                }
                // Save writes the whole document in one call, so the file exists again only if
                // every row was processed without an exception.
                oXmlDoc.Save(pFilePath);
                return true;

            }
            catch (Exception e)
            {
                // Every failure above ends here. The caller gets false and reads the message from
                // the error log rather than catching an exception.
                cErrorFlag = true;
                cErrorLog = "GetExpenseFuelGridsPendingNew :" + e.Message;
                return false;
            }
        }

          /// <summary>
          /// Produces the same element layout as GetExpenseFuelGridsPendingNew, but writes every
          /// row whose STATUS equals pstatus, with no approval-list or action-log check.
          /// GetActionStatus is still called once per row to set approval_flag, so a grid of n rows
          /// makes n further calls to ocExpDB after the first fetch.
          /// </summary>
          public bool GetExpenseFuelGrids(string pFilePath, int plimit, int ppageno, int pstatus, int vUserId, string vSearchString, string vMode)
            {
                try
                {
                    ClearErrors();
                    DataTable dt = ocExpDB.GetExpenseFuelRequests(pstatus, plimit, ppageno, vUserId, vMode, vSearchString);
                    if (dt == null)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }

                    int iTotal = 0;
                    DataRow[] result = null;

                    // As in the pending grid, every branch applies the same STATUS = pstatus
                    // filter.
                    if (pstatus == 1)
                    {
                        result = dt.Select("STATUS = " + pstatus);
                    }
                    else if (pstatus == 0) // Get Pendding Request
                    {
                        result = dt.Select("STATUS = " + pstatus);
                    }
                    else if (pstatus == 2)
                    {
                        result = dt.Select("STATUS = " + pstatus);
                    }
                    else
                    {
                        result = dt.Select("STATUS = " + pstatus);
                    }

                    // Deleting first means a failure later leaves no file at pFilePath.
                    if (File.Exists(pFilePath))
                    {
                        File.Delete(pFilePath);
                    }

                    XmlDocument oXmlDoc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    oXmlDoc.AppendChild(xmldecl);

                    //Create the processing instruction using oXmlDoc.CreateProcessingInstruction
                    XmlProcessingInstruction xmlstyle = null;
                    string vXSLFilename = "type='text/xsl' href='TeamRequest.xslt'";
                    xmlstyle = oXmlDoc.CreateProcessingInstruction("xml-stylesheet", vXSLFilename);


                    oXmlDoc.AppendChild(xmlstyle);

                    //Create the root element
                    XmlElement oRoot = oXmlDoc.CreateElement("ExpenseFuels");
                    oXmlDoc.AppendChild(oRoot);

                    // TotalRec is written as 0 here as well, since iTotal is not changed.
                    XmlElement oTotalRec = oXmlDoc.CreateElement("TotalRec");
                    oTotalRec.InnerText = Convert.ToString(iTotal);
                    oRoot.AppendChild(oTotalRec);

                    XmlElement oConpanyId = oXmlDoc.CreateElement("AccountId");
                    oConpanyId.InnerText = cAccountId.ToString();
                    oRoot.AppendChild(oConpanyId);

                    if (pstatus == 0)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Pendding";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pstatus == 1)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Approved";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pstatus == 2)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Declined";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pstatus == 4)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Corrections";
                        oRoot.AppendChild(GridState);
                    }

                    if (result.Length != 0)
                    {
                        foreach (DataRow dr in result)
                        {
                            // The ExpenseFuel element is attached before the row's columns are
                            // read. If a conversion then throws, Save is never reached, so the
                            // half-built document is not written.
                            XmlNode oExpense = oXmlDoc.CreateElement("ExpenseFuel");
                            oRoot.AppendChild(oExpense);

                            int vExpFuelReqId = Convert.ToInt32(dr["ExpFuelReqId"]);
                            int vEmpId = Convert.ToInt32(dr["EmpId"]);
                            string vEmpCode = Convert.ToString(dr["EmpCode"]);
                            string FirstName = Convert.ToString(dr["FirstName"]);
                            string LastName = Convert.ToString(dr["LastName"]);
                            int vExpFuelId = Convert.ToInt32(dr["ExpFuelId"]);
                            DateTime vExpDate = Convert.ToDateTime(dr["ExpFuelDate"]);
                            int vExpStatus = Convert.ToInt32(dr["STATUS"]);
                            int vReqType = Convert.ToInt32(dr["ReqType"]);
                            double vExpFuelAmt = Convert.ToDouble(dr["ExpFuelAmt"]);
                            int vJobroleId = Convert.ToInt32(dr["JobRoleId"]);
                            string vJobroleName = Convert.ToString(dr["JobRoleName"]);
                            // -2 raises only when ocExpDB.ErrorFlag is set. Otherwise it is
                            // written as approval_flag 1, like any value other than 3.
                            int vActionStatus = ocExpDB.GetActionStatus(vUserId, vExpFuelReqId, vReqType);
                            if (vActionStatus == -2)
                            {
                                if (ocExpDB.ErrorFlag)
                                {
                                    throw new Exception(ocExpDB.ErrorLog);
                                }
                            }

                            XmlNode oExpReqId = oXmlDoc.CreateElement("ExpReqId");
                            oExpReqId.InnerText = Convert.ToString(vExpFuelReqId);
                            oExpense.AppendChild(oExpReqId);

                            XmlNode oApprovalFlag = oXmlDoc.CreateElement("approval_flag");
                            if (vActionStatus == 3)
                            {
                                oApprovalFlag.InnerText = "0";
                            }
                            else
                            {
                                oApprovalFlag.InnerText = "1";
                            }
                            oExpense.AppendChild(oApprovalFlag);

                            XmlNode oEmpId = oXmlDoc.CreateElement("EmpId");
                            oEmpId.InnerText = Convert.ToString(vEmpId);
                            oExpense.AppendChild(oEmpId);

                            XmlNode oEmpCode = oXmlDoc.CreateElement("EmpCode");
                            oEmpCode.InnerText = vEmpCode;
                            oExpense.AppendChild(oEmpCode);

                            XmlNode oFirstName = oXmlDoc.CreateElement("FirstName");
                            oFirstName.InnerText = FirstName;
                            oExpense.AppendChild(oFirstName);

                            XmlNode oLastName = oXmlDoc.CreateElement("LastName");
                            oLastName.InnerText = LastName;
                            oExpense.AppendChild(oLastName);

                            XmlNode oExpId = oXmlDoc.CreateElement("ExPId");
                            oExpId.InnerText = Convert.ToString(vExpFuelId);
                            oExpense.AppendChild(oExpId);

                            XmlNode oExpDate = oXmlDoc.CreateElement("ExpDate");
                            oExpDate.InnerText = vExpDate.ToString("dd-MM-yyyy");
                            oExpense.AppendChild(oExpDate);

                            XmlNode oExpStatus = oXmlDoc.CreateElement("Status");
                            oExpStatus.InnerText = vExpStatus.ToString();
                            oExpense.AppendChild(oExpStatus);

                            // Names follow the same six-way mapping as the pending grid, and an
                            // unmapped number gives an empty ReqType.
                            string vReqTypeName = "";
                            if (vReqType == (int)ExpFuelEnum.ReqType.Expense)
                            {
                                vReqTypeName = "Expense";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                            {
                                vReqTypeName = "Fuel";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                            {
                                vReqTypeName = "Petty Cash";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CarDetails)
                            {
                                vReqTypeName = "Car Details";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                            {
                                vReqTypeName = "BP Number";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                            {
                                vReqTypeName = "Credit Card";
                            }

                            XmlNode oReqType = oXmlDoc.CreateElement("ReqType");
                            oReqType.InnerText = vReqTypeName;
                            oExpense.AppendChild(oReqType);

                            XmlNode oReqTypeId = oXmlDoc.CreateElement("ReqTypeId");
                            oReqTypeId.InnerText = Convert.ToString(vReqType);
                            oExpense.AppendChild(oReqTypeId);

                            XmlNode oFuelAmnt = oXmlDoc.CreateElement("ExpFuelAmt");
                            oFuelAmnt.InnerText = vExpFuelAmt.ToString("0.00");
                            oExpense.AppendChild(oFuelAmnt);

                            XmlNode oJobRoleId = oXmlDoc.CreateElement("JobRoleId");
                            oJobRoleId.InnerText = Convert.ToString(vJobroleId);
                            oExpense.AppendChild(oJobRoleId);

                            XmlNode oJobRoleName = oXmlDoc.CreateElement("JobRoleName");
                            oJobRoleName.InnerText = vJobroleName;
                            oExpense.AppendChild(oJobRoleName);
                        }
                    }

                    oXmlDoc.Save(pFilePath);
                    return true;

                }
                catch (Exception e)
                {
                    // The failure is reported through the flag and the log, with this method's
                    // name as prefix, and false is returned.
                    cErrorFlag = true;
                    cErrorLog = "GetExpenseFuelGrids :" + e.Message;
                    return false;
                }
            }

            /// <summary>
            /// Records a correction note, sets the request's status to 4 (Corrections), then writes
            /// an action log entry with action 4 (5 in the BP log). The three steps run separately,
            /// so a failure part-way leaves the earlier ones in place.
            /// </summary>
            public bool StoreExpFuelCorrection(int vExpFuelReqId, string vCorrectionNote, int vCreatedBy, string vReqType)
            {
                try
                {
                    ClearErrors();
                    // One timestamp is taken and passed to both the note and the log entry, so
                    // both carry the same time.
                    DateTime vDate = DateTime.Now;

                    // The note is stored first. If it fails, the status and the log are not
                    // touched.
                    bool success = ocExpDB.StoreExpFuelCorrection(vExpFuelReqId, vCorrectionNote, vCreatedBy, vDate);
                    if (!success)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }

                    // Status 4 is the value the grid methods label Corrections, so after this step
                    // the request appears in the grids for pstatus 4.
                    bool success1 = ocExpDB.UpdateExpFuelReqStatus(vExpFuelReqId, 4);
                    if (!success1)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }

                    // "Expense" and "Petty Cash" go to the expense log, "BP Number" to the BP log
                    // (status 5, the BP correction code). Every other value, including null or a
                    // different case, goes to the fuel log.
                    if (vReqType == "Expense" || vReqType == "Petty Cash")
                    {
                        bool success2 = ocExpDB.StoreExpActionLog(vExpFuelReqId, 4, vCreatedBy, vDate);
                        if (!success2)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                    else if (vReqType == "BP Number")
                    {
                        bool success2 = ocExpDB.StoreBPNoActionLog(vExpFuelReqId, 5, vCreatedBy, vDate);
                        if (!success2)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                    else
                    {
                        bool success2 = ocExpDB.StoreFuelActionLog(vExpFuelReqId, 4, vCreatedBy, vDate);
                        if (!success2)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                    // true is returned only after all three writes have reported success.
                    return true;
                }
                catch (Exception e)
                {
                    cErrorFlag = true;
                    cErrorLog = "StoreExpFuelCorrection :" + e.Message;
                    return false;
                }
            }

            /// <summary>
            /// Writes an Expenses XML file for expense pExpId, holding the header rows from
            /// GetExpDetails and the item rows from GetExpItemDetails, and returns a JSON string
            /// rather than a bool. Element names are taken from the tables' column names, so the
            /// file's layout follows whatever columns the two tables carry.
            /// </summary>
            public string GetExpItemDetails(string pFilePath, int pExpId, int vUserId, int vModuleId, int vReqType)
            {
                try
                {
                    ClearErrors();
                    // A null table with ocExpDB.ErrorFlag clear is not raised here. dt.Rows below
                    // then throws, and the method returns the failure JSON.
                    DataTable dt = ocExpDB.GetExpItemDetails(pExpId);
                    if (dt == null)
                    {
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }

                    // The same rule applies here: a null dtDetails with the flag clear fails at
                    // dtDetails.Rows, the first use below.
                    DataTable dtDetails = ocExpDB.GetExpDetails(pExpId);
                    if (dtDetails == null)
                    {
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }

                    XmlDocument oXmlDoc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    oXmlDoc.AppendChild(xmldecl);

                    //Create the processing instruction using oXmlDoc.CreateProcessingInstruction
                    XmlProcessingInstruction xmlstyle = null;
                    string vXSLFilename = "type='text/xsl' href='TeamRequest.xslt'";
                    xmlstyle = oXmlDoc.CreateProcessingInstruction("xml-stylesheet", vXSLFilename);


                    oXmlDoc.AppendChild(xmlstyle);

                    //Create the root element
                    XmlElement oRoot = oXmlDoc.CreateElement("Expenses");
                    oXmlDoc.AppendChild(oRoot);

                    XmlElement oConpanyId = oXmlDoc.CreateElement("AccountId");
                    oConpanyId.InnerText = cAccountId.ToString();
                    oRoot.AppendChild(oConpanyId);

                    // Each detail row becomes an ExpDetail element whose first child is ReqType,
                    // holding the vReqType argument, so that value repeats in every detail row.
                    if (dtDetails.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtDetails.Rows)
                        {
                            XmlElement oDetail = oXmlDoc.CreateElement("ExpDetail");
                            oRoot.AppendChild(oDetail);

                            XmlElement oReqType = oXmlDoc.CreateElement("ReqType");
                            oReqType.InnerText = vReqType.ToString();
                            oDetail.AppendChild(oReqType);

                            foreach (DataColumn dc in dtDetails.Columns)
                            {
                                // A column name that is not a valid XML name makes CreateElement
                                // throw, which ends in the catch. A DBNull or empty value converts
                                // to an empty string and leaves an empty element, so every column
                                // still appears.
                                XmlElement MyColumn = oXmlDoc.CreateElement(dc.ToString());
                                if (dr[dc].ToString() != "")
                                {
                                    MyColumn.InnerText = dr[dc].ToString();
                                }
                                oDetail.AppendChild(MyColumn);
                            }
                        }
                    }

                    // Items are grouped under one ExpItems element, which is added only when there
                    // is at least one item row; otherwise the file has no ExpItems element at all.
                    if (dt.Rows.Count > 0)
                    {
                        XmlElement oItems = oXmlDoc.CreateElement("ExpItems");
                        oRoot.AppendChild(oItems);

                        foreach (DataRow dr in dt.Rows)
                        {
                            XmlElement oItem = oXmlDoc.CreateElement("ExpItem");
                            oItems.AppendChild(oItem);

                            foreach (DataColumn dc in dt.Columns)
                            {
                                XmlElement MyColumn = oXmlDoc.CreateElement(dc.ToString());
                                if (dr[dc].ToString() != "")
                                {
                                    MyColumn.InnerText = dr[dc].ToString();
                                }
                                oItem.AppendChild(MyColumn);
                            }
                        }
                    }
                    // Unlike the grid methods, no delete runs first, and Save replaces any
                    // existing file at pFilePath.
                    oXmlDoc.Save(pFilePath);

                    // On success the JSON has Success set to 1 and an empty data value; the XML
                    // itself is read from pFilePath.
                    Dictionary<string, string> response = new Dictionary<string, string>();
                    response.Add("Success", "1");
                    response.Add("data", "");
                    return giveJson(response);
                }
                catch (Exception e)
                {
                    cErrorFlag = true;
                    cErrorLog = "GetExpItemDetails :" + e.Message;
                    Dictionary<string, string> response2 = new Dictionary<string, string>();
                    response2.Add("Success", "0");
                    // On failure Success is 0, and data carries this.ErrorLog, read after
                    // cErrorLog has been set just above.
                    response2.Add("data", this.ErrorLog);
                    return giveJson(response2);
                }
            }

            /// <summary>
            /// Writes the correction notes for one request to a Corrections XML file, one
            /// Correction element per row from GetExpFuelCorrection, and returns false on any
            /// failure. A request with no notes gives a file with only AccountId under the root.
            /// </summary>
            public bool GetExpFuelCorrection(string pFilePath, int vExpFuelReqId)
            {
                try
                {
                    ClearErrors();
                    DataTable dt = ocExpDB.GetExpFuelCorrection(vExpFuelReqId);
                    if (dt == null)
                    {
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }

                    XmlDocument oXmlDoc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    oXmlDoc.AppendChild(xmldecl);

                    //Create the processing instruction using oXmlDoc.CreateProcessingInstruction
                    XmlProcessingInstruction xmlstyle = null;
                    string vXSLFilename = "type='text/xsl' href='TeamRequest.xslt'";
                    xmlstyle = oXmlDoc.CreateProcessingInstruction("xml-stylesheet", vXSLFilename);


                    oXmlDoc.AppendChild(xmlstyle);

                    //Create the root element
                    XmlElement oRoot = oXmlDoc.CreateElement("Corrections");
                    oXmlDoc.AppendChild(oRoot);

                    XmlElement oConpanyId = oXmlDoc.CreateElement("AccountId");
                    oConpanyId.InnerText = cAccountId.ToString();
                    oRoot.AppendChild(oConpanyId);

                    // A null table with the error flag clear fails here on dt.Rows and returns
                    // false through the catch. CorrId, EFReqId, EmpId and CreatedOn must be
                    // non-null, since Convert throws on DBNull.
                    foreach (DataRow dr in dt.Rows)
                    {
                        int vCorrId = Convert.ToInt32(dr["CorrId"]);
                        int vExpFuelReqId1 = Convert.ToInt32(dr["EFReqId"]);
                        string vCorrectionNote = Convert.ToString(dr["CorrectionNote"]);
                        int vEmpId = Convert.ToInt32(dr["EmpId"]);
                        string vEmpCode = Convert.ToString(dr["EmpCode"]);
                        string vEmpName = Convert.ToString(dr["EmpName"]);
                        DateTime vCreatedOn = Convert.ToDateTime(dr["CreatedOn"]);

                        XmlNode oCorrection = oXmlDoc.CreateElement("Correction");
                        oRoot.AppendChild(oCorrection);

                        XmlNode oCorrId = oXmlDoc.CreateElement("CorrId");
                        oCorrId.InnerText = Convert.ToString(vCorrId);
                        oCorrection.AppendChild(oCorrId);

                        XmlNode oExpFuelReqId = oXmlDoc.CreateElement("EFReqId");
                        oExpFuelReqId.InnerText = Convert.ToString(vExpFuelReqId1);
                        oCorrection.AppendChild(oExpFuelReqId);

                        XmlNode OCorrectionNote = oXmlDoc.CreateElement("CorrectionNote");
                        OCorrectionNote.InnerText = vCorrectionNote;
                        oCorrection.AppendChild(OCorrectionNote);

                        XmlNode OEmpId = oXmlDoc.CreateElement("EmpId");
                        OEmpId.InnerText = Convert.ToString(vEmpId);
                        oCorrection.AppendChild(OEmpId);

                        XmlNode oEmpCode = oXmlDoc.CreateElement("EmpCode");
                        oEmpCode.InnerText = vEmpCode;
                        oCorrection.AppendChild(oEmpCode);

                        XmlNode oEmpName = oXmlDoc.CreateElement("EmpName");
                        oEmpName.InnerText = vEmpName;
                        oCorrection.AppendChild(oEmpName);

                        XmlNode oCreatedOn = oXmlDoc.CreateElement("CreatedOn");
                        // CreatedOn keeps the time of day in 24-hour form, such as 14:05:09,
                        // unlike the day-only dates in the grids.
                        oCreatedOn.InnerText = vCreatedOn.ToString("dd-MM-yyyy HH:mm:ss");
                        oCorrection.AppendChild(oCreatedOn);
                    }
                    // Save replaces any existing file at pFilePath; no delete runs first here.
                    oXmlDoc.Save(pFilePath);
                    return true;

                }
                catch (Exception e)
                {
                    cErrorFlag = true;
                    cErrorLog = "GetExpFuelCorrection :" + e.Message;
                    return false;
                }
            }

            /// <summary>
            /// Writes an ExpenseFuels grid of one employee's own requests with status pStatus,
            /// using the grid layout without approval_flag. It adds a GridMode element holding
            /// vGridMode and makes no per-row calls to ocExpDB.
            /// </summary>
            public bool GetEmpExpenseFuelGrids(string pFilePath, int vEmpId, int pStatus, int plimit, int ppageno, string vGridMode)
            {
                try
                {
                    ClearErrors();
                    // Unlike GetExpenseFuelRequests, this call takes its arguments in the order
                    // status, employee, limit, page.
                    DataTable dt = ocExpDB.GetEmpExpenseFuelRequests(pStatus, vEmpId, plimit, ppageno);
                    if (dt == null)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }

                    int iTotal = 0;
                    DataRow[] result = null;

                    // Every branch applies the same STATUS = pStatus filter, as in the other
                    // grids.
                    if (pStatus == 1)
                    {
                        result = dt.Select("STATUS = " + pStatus);
                    }
                    else if (pStatus == 0) // Get Pendding Request
                    {
                        result = dt.Select("STATUS = " + pStatus);
                    }
                    else if (pStatus == 2)
                    {
                        result = dt.Select("STATUS = " + pStatus);
                    }
                    else
                    {
                        result = dt.Select("STATUS = " + pStatus);
                    }

                    // Deleting first means a failure later leaves no file at pFilePath.
                    if (File.Exists(pFilePath))
                    {
                        File.Delete(pFilePath);
                    }

                    XmlDocument oXmlDoc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    oXmlDoc.AppendChild(xmldecl);

                    //Create the processing instruction using oXmlDoc.CreateProcessingInstruction
                    XmlProcessingInstruction xmlstyle = null;
                    string vXSLFilename = "type='text/xsl' href='TeamRequest.xslt'";
                    xmlstyle = oXmlDoc.CreateProcessingInstruction("xml-stylesheet", vXSLFilename);


                    oXmlDoc.AppendChild(xmlstyle);

                    //Create the root element
                    XmlElement oRoot = oXmlDoc.CreateElement("ExpenseFuels");
                    oXmlDoc.AppendChild(oRoot);

                    XmlElement oTotalRec = oXmlDoc.CreateElement("TotalRec");
                    oTotalRec.InnerText = Convert.ToString(iTotal);
                    oRoot.AppendChild(oTotalRec);

                    XmlElement oConpanyId = oXmlDoc.CreateElement("AccountId");
                    oConpanyId.InnerText = cAccountId.ToString();
                    oRoot.AppendChild(oConpanyId);

                    if (pStatus == 0)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Pendding";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pStatus == 1)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Approved";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pStatus == 2)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Declined";
                        oRoot.AppendChild(GridState);
                    }
                    else if (pStatus == 4)
                    {
                        XmlElement GridState = oXmlDoc.CreateElement("GridStatus");
                        GridState.InnerText = "Corrections";
                        oRoot.AppendChild(GridState);
                    }
                    // GridMode is added after GridStatus for every status, including the statuses
                    // that add no GridStatus.
                    XmlElement oGridMode = oXmlDoc.CreateElement("GridMode");
                    oGridMode.InnerText = vGridMode;
                    oRoot.AppendChild(oGridMode);

                    if (result.Length != 0)
                    {
                        foreach (DataRow dr in result)
                        {
                            XmlNode oExpense = oXmlDoc.CreateElement("ExpenseFuel");
                            oRoot.AppendChild(oExpense);

                            int vExpFuelReqId = Convert.ToInt32(dr["ExpFuelReqId"]);
                            string vEmpCode = Convert.ToString(dr["EmpCode"]);
                            string FirstName = Convert.ToString(dr["FirstName"]);
                            string LastName = Convert.ToString(dr["LastName"]);
                            int vExpFuelId = Convert.ToInt32(dr["ExpFuelId"]);
                            DateTime vExpDate = Convert.ToDateTime(dr["ExpFuelDate"]);
                            int vExpStatus = Convert.ToInt32(dr["STATUS"]);
                            int vReqType = Convert.ToInt32(dr["ReqType"]);
                            double vExpFuelAmt = Convert.ToDouble(dr["ExpFuelAmt"]);
                            int vJobroleId = Convert.ToInt32(dr["JobRoleId"]);
                            string vJobroleName = Convert.ToString(dr["JobRoleName"]);

                            XmlNode oExpReqId = oXmlDoc.CreateElement("ExpReqId");
                            oExpReqId.InnerText = Convert.ToString(vExpFuelReqId);
                            oExpense.AppendChild(oExpReqId);

                            // EmpId is written from the vEmpId argument, not read from the row, so
                            // every element carries the same employee id.
                            XmlNode oEmpId = oXmlDoc.CreateElement("EmpId");
                            oEmpId.InnerText = Convert.ToString(vEmpId);
                            oExpense.AppendChild(oEmpId);

                            XmlNode oEmpCode = oXmlDoc.CreateElement("EmpCode");
                            oEmpCode.InnerText = vEmpCode;
                            oExpense.AppendChild(oEmpCode);

                            XmlNode oFirstName = oXmlDoc.CreateElement("FirstName");
                            oFirstName.InnerText = FirstName;
                            oExpense.AppendChild(oFirstName);

                            XmlNode oLastName = oXmlDoc.CreateElement("LastName");
                            oLastName.InnerText = LastName;
                            oExpense.AppendChild(oLastName);

                            XmlNode oExpId = oXmlDoc.CreateElement("ExPId");
                            oExpId.InnerText = Convert.ToString(vExpFuelId);
                            oExpense.AppendChild(oExpId);

                            XmlNode oExpDate = oXmlDoc.CreateElement("ExpDate");
                            oExpDate.InnerText = vExpDate.ToString("dd-MM-yyyy");
                            oExpense.AppendChild(oExpDate);

                            XmlNode oExpStatus = oXmlDoc.CreateElement("Status");
                            oExpStatus.InnerText = vExpStatus.ToString();
                            oExpense.AppendChild(oExpStatus);

                            string vReqTypeName = "";
                            if (vReqType == (int)ExpFuelEnum.ReqType.Expense)
                            {
                                vReqTypeName = "Expense";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                            {
                                vReqTypeName = "Fuel";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                            {
                                vReqTypeName = "Petty Cash";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CarDetails)
                            {
                                vReqTypeName = "Car Details";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                            {
                                vReqTypeName = "BP Number";
                            }
                            else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                            {
                                vReqTypeName = "Credit Card";
                            }

                            XmlNode oReqType = oXmlDoc.CreateElement("ReqType");
                            oReqType.InnerText = vReqTypeName;
                            oExpense.AppendChild(oReqType);

                            XmlNode oReqTypeId = oXmlDoc.CreateElement("ReqTypeId");
                            oReqTypeId.InnerText = Convert.ToString(vReqType);
                            oExpense.AppendChild(oReqTypeId);

                            XmlNode oFuelAmnt = oXmlDoc.CreateElement("ExpFuelAmt");
                            oFuelAmnt.InnerText = vExpFuelAmt.ToString("0.00");
                            oExpense.AppendChild(oFuelAmnt);

                            XmlNode oJobRoleId = oXmlDoc.CreateElement("JobRoleId");
                            oJobRoleId.InnerText = Convert.ToString(vJobroleId);
                            oExpense.AppendChild(oJobRoleId);

                            XmlNode oJobRoleName = oXmlDoc.CreateElement("JobRoleName");
                            oJobRoleName.InnerText = vJobroleName;
                            oExpense.AppendChild(oJobRoleName);
                        }
                    }
                    // The file is saved only when every row converted without an exception.
                    oXmlDoc.Save(pFilePath);
                    return true;

                }
                catch (Exception e)
                {
                    // The failure is reported through the flag and the log, with this method's
                    // name as prefix, and false is returned.
                    cErrorFlag = true;
                    cErrorLog = "GetEmpExpenseFuelGrids :" + e.Message;
                    return false;
                }
            }
            #endregion
        }
}
