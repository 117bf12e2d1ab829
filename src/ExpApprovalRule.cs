/*
 * Business logic for expense approval rules, built on an account-bound database helper. Each
 * public method clears the error state, calls the helper, and turns a failed or flagged result
 * into an exception that it catches itself. The catch sets ErrorFlag and a method-prefixed
 * ErrorLog and returns false, 0 or null instead of throwing. The JSON methods reply with a Success
 * field: "1" for done, "2" when the requester already has a rule of that type, and "0" for
 * failure, with the log as data. Creating a rule inserts the master row, looks up its id, then
 * inserts each approver; editing compares the submitted approvers with the stored detail rows and
 * logs each change. Since every wrapper resets the shared error fields on entry, callers must read
 * ErrorFlag right after the call they care about.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Xml;
using System.Data.SqlClient;
using BeldeRix;
using Common;

namespace BeldeRix
{
    /// <summary>
    /// The error fields are plain instance fields with no locking, so concurrent calls on one
    /// instance overwrite each other's outcome.
    /// </summary>
    public class ExpApprovalRule
    {
        /// <summary>
        /// Set by every catch block and cleared by ClearErrors; after nested calls it reflects
        /// whichever wrapper ran last.
        /// </summary>
        private bool vErrorFlag;
        /// <summary>
        /// When wrappers nest, prefixes stack, e.g. "AddApproveRulesJson : AddApproveRules : "
        /// followed by the helper's own message.
        /// </summary>
        private string vErrorLog;
        private int vAccountId;

        /// <summary>
        /// Its own ErrorFlag and ErrorLog are read after each call to tell an empty answer apart
        /// from a failure.
        /// </summary>
        private ExpApprovalDBHelper objExpApprDB;
        /// <summary>
        /// Used only by the search XML export, to get the locale's date format and to format each
        /// date.
        /// </summary>
        private clsComman objCommon;
        /// <summary>
        /// Defaults to 0; set it through LocaleId before the search export when another locale's
        /// date format is wanted.
        /// </summary>
        int vLocaleId;
        /// <summary>
        /// Fetched at the start of each search export and reused for every row of that export.
        /// </summary>
        private string vDateFormate;
        public int LocaleId
        {
            get { return vLocaleId; }
            set { vLocaleId = value; }
        }

        /// <summary>
        /// Both helpers are built with the same account id as this object.
        /// </summary>
        public ExpApprovalRule(int AccountId)
        {
            this.vAccountId = AccountId;
            this.objExpApprDB = new ExpApprovalDBHelper(AccountId);
            this.objCommon = new clsComman(AccountId);
        }

        /// <summary>
        /// Called first by every public operation, so a caller sees only the outcome of the latest
        /// call.
        /// </summary>
        public void ClearErrors()
        {
            this.vErrorFlag = false;
            this.vErrorLog = string.Empty;
        }
        public bool ErrorFlag
        {
            get { return this.vErrorFlag; }
            set { this.vErrorFlag = value; }
        }
        public string ErrorLog
        {
            get { return this.vErrorLog; }
            set { this.vErrorLog = value; }
        }
        #region Add
        /// <summary>
        /// Inserts the rule header stamped with the current local time. A false from the helper
        /// counts as failure only if the helper also raised its error flag; otherwise this still
        /// returns true.
        /// </summary>
        public bool AddApprovalRuleMaster(string vRuleName, int vCrtBy, int vType)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.AddApprovalRuleMaster(vRuleName, vCrtBy, System.DateTime.Now, vType);
                if (bResult == false)
                {
                    if (objExpApprDB.ErrorFlag == true)
                        throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "AddApprovalRuleMaster : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the id of the rule with this name and type, or 0. Any 0 is thrown as an error,
        /// so a rule that is simply not found also sets ErrorFlag, carrying whatever the helper's
        /// log holds.
        /// </summary>
        public int GetApprovalruleMasterId(string vRulename, int vType)
        {
            try
            {
                ClearErrors();
                int vRuleId = objExpApprDB.GetApprovalruleMasterId(vRulename, vType);
                if (vRuleId == 0)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return vRuleId;
            }
            catch (Exception e)
            {
                vErrorFlag = true;
                vErrorLog = "GetApprovalruleMasterId  : " + e.Message;
                return 0;
            }


        }

        /// <summary>
        /// Inserts one approver row linking requester, approver and priority to a rule; any false
        /// from the helper is a failure.
        /// </summary>
        public bool AddApproveRules(int vRequestBy, int vApprovedBy, int vPriority, int vRuleId)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.AddApproveRules(vRequestBy, vApprovedBy, vPriority, vRuleId);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "AddApproveRules : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns false in two ways: with ErrorFlag clear when the helper answers no, and with
        /// ErrorFlag set when it failed. In the failure case ErrorLog holds the helper's message
        /// with no method-name prefix.
        /// </summary>
        public bool CheckRequestBy(int vRequestBy)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.CheckRequestBy(vRequestBy);
                if (bResult == false)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }

                    return false;

                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Same split between a plain false and an error as CheckRequestBy, but the log here is
        /// prefixed.
        /// </summary>
        public bool CheckApprovedBy(int vJobRole)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.CheckApprovedBy(vJobRole);
                if (bResult == false)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }

                    return false;

                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "CheckApprovedBy : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Creates a rule only when the requester has no rule of this type yet. vApprovedString
        /// holds entries split by '!', each approverId,priority; for example "12,1!15,2" adds
        /// approver 12 at priority 1 and approver 15 at priority 2, both for requester vRequestBy.
        /// </summary>
        public string AddApproveRulesJson(int vRequestBy, string vApprovedString, string vRuleName, int vAddBy, int vType)
        {
            try
            {
                ClearErrors();
                // Returns the id of the rule already covering this requester and type, or 0; a 0
                // counts as an error only when the helper flagged one.
                int vRuleExits = objExpApprDB.CheckApprovalRulesExitsOrNot(vRequestBy, vType);
                if (vRuleExits == 0)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }

                }

                if (vRuleExits == 0)
                {
                    // Each wrapper below clears and resets this object's error fields, so
                    // vErrorFlag and vErrorLog here reflect only that wrapper's outcome.
                    bool bResult = AddApprovalRuleMaster(vRuleName, vAddBy, vType);
                    if (bResult == false)
                    {
                        if (vErrorFlag == true)
                        {
                            throw new Exception(vErrorLog);
                        }
                    }
                    else
                    {
                        // The new rule's id is looked up by name and type because
                        // AddApprovalRuleMaster returns only a bool.
                        int vRulId = GetApprovalruleMasterId(vRuleName, vType);
                        if (vRulId == 0)
                        {
                            if (vErrorFlag == true) 
                            {
                                throw new Exception(vErrorLog);
                            }
                            

                        }
                        else
                        {
                            // An empty string creates a rule with no approvers.
                            if (vApprovedString != "")
                            {
                                string[] vApprovedByStr = vApprovedString.Split('!');
                                foreach (var vApprvStr in vApprovedByStr)
                                {
                                    // A non-numeric part makes Convert.ToInt32 throw, and an entry
                                    // without a comma throws IndexOutOfRangeException; both end in
                                    // Success "0". This method does not remove the master row or
                                    // the approvers inserted for earlier entries.
                                    string[] strVariable = vApprvStr.Split(',');
                                    bool aResult = AddApproveRules(vRequestBy, Convert.ToInt32(strVariable[0]), Convert.ToInt32(strVariable[1]), vRulId);
                                    if (aResult == false)
                                    {
                                        throw new Exception(vErrorLog);
                                    }
                                }
                            }

                        }
                    }

                    // Reply for a created rule; data stays empty.
                    Dictionary<string, object> ApproveRules = new Dictionary<string, object>();
                    ApproveRules.Add("Success", "1");
                    ApproveRules.Add("data", "");
                    return giveJson(ApproveRules);

                }
                else
                {

                    // The requester already has a rule of this type, so nothing is written.
                    Dictionary<string, string> ApproveRules1 = new Dictionary<string, string>();
                    ApproveRules1.Add("Success", "2");
                    ApproveRules1.Add("data", "Record already exists!");
                    return giveJson(ApproveRules1);
                }


            }
            catch (Exception ex)
            {
                // ErrorLog is returned as data, so the client gets the full nested message.
                vErrorFlag = true;
                vErrorLog = "AddApproveRulesJson : " + ex.Message;
                Dictionary<string, string> ApproveRules = new Dictionary<string, string>();
                ApproveRules.Add("Success", "0");
                ApproveRules.Add("data", ErrorLog);
                return giveJson(ApproveRules);
            }
        }

        #endregion
        #region Populate

        /// <summary>
        /// Returns the helper's rule table, or null with ErrorFlag set when the helper returns
        /// null.
        /// </summary>
        public DataTable PopulateApprovalRule()
        {
            try
            {
                ClearErrors();
                DataTable dt = objExpApprDB.PopulateApprovalRule();
                if (dt == null)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "PopulateApprovalRule :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Writes every rule to an XML file at vFilePath, replacing any existing file. A null table
        /// without a helper error returns true and writes no file. The document holds a RowCount
        /// element followed by one Rule element per row, with dates as dd/MM/yyyy HH:mm:ss.
        /// </summary>
        public bool PopulateApprovalRuleXML(string vFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dt = objExpApprDB.PopulateApprovalRule();
                if (dt == null)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }
                    return true;

                }


                XmlDocument doc = new XmlDocument();

                // Create the XML Declaration, and append it to XML document
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);

                XmlElement root = doc.CreateElement("AttApprovalRules");
                doc.AppendChild(root);
                int totalRecord = dt.Rows.Count;

                XmlElement RecSet = doc.CreateElement("RowCount");
                RecSet.InnerText = Convert.ToString(totalRecord);
                root.AppendChild(RecSet);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    XmlElement Rule = doc.CreateElement("Rule");

                    root.AppendChild(Rule);
                    XmlElement Id = doc.CreateElement("Id");
                    Id.InnerText = dr["Id"].ToString();
                    Rule.AppendChild(Id);

                    XmlElement RuleName = doc.CreateElement("RuleName");
                    RuleName.InnerText = dr["RuleName"].ToString();
                    Rule.AppendChild(RuleName);

                    XmlElement CreatedBy = doc.CreateElement("CreatedBy");
                    CreatedBy.InnerText = Convert.ToString(dr["CreatedBy"]);
                    Rule.AppendChild(CreatedBy);

                    XmlElement CreatedOn = doc.CreateElement("CreatedOn");
                    // A DBNull date makes Convert.ToDateTime throw InvalidCastException, which
                    // aborts the whole export with false and no file saved.
                    CreatedOn.InnerText = Convert.ToDateTime(dr["CreatedOn"]).ToString("dd/MM/yyyy HH:mm:ss");
                    Rule.AppendChild(CreatedOn);

                    XmlElement UpdatedBy = doc.CreateElement("UpdatedBy");
                    UpdatedBy.InnerText = Convert.ToString(dr["UpdatedBy"]);
                    Rule.AppendChild(UpdatedBy);


                    XmlElement UpdatedOn = doc.CreateElement("UpdatedOn");
                    UpdatedOn.InnerText = Convert.ToDateTime(dr["UpdatedOn"]).ToString("dd/MM/yyyy HH:mm:ss");
                    Rule.AppendChild(UpdatedOn);


                }

                doc.Save(vFilePath);
                return true;
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                // Both XML overloads log under the same PopulateEmpApprovalRule prefix.
                vErrorLog = "PopulateEmpApprovalRule :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the JSON used to show a rule for editing. ApprovalStr lists '!'-separated entries
        /// of approverId,roleName,displayPriority,type, a different shape from the
        /// approverId,priority entries that the add and update methods accept. ReqestedBy is
        /// "requesterId,roleName", or "0,ALL" for rule id 0. On failure this returns null, not a
        /// Success reply.
        /// </summary>
        public string GetApprovalStr(int vRuleId)
        {
            try
            {
                ClearErrors();
                Dictionary<string, string> ApproveRules = new Dictionary<string, string>();
                string vApproveStr = "";
                string reqSTr = "";
                DataTable dt = objExpApprDB.GetRuleDetail(vRuleId);
                DataTable dtrequest = objExpApprDB.GetExpRuleDetailApprovedBy(vRuleId);
                // Both tables are fetched before either null check; either one being null fails
                // the call with the helper's latest log.
                if (dtrequest == null)
                {
                    throw new Exception(objExpApprDB.ErrorLog);

                }
                if (dt == null)
                {

                    throw new Exception(objExpApprDB.ErrorLog);

                }
                int cnt = 0;
                if (dt.Rows.Count > 0)
                {
                    // cnt is one more than the first row's priority, and each row shows cnt minus
                    // its own priority. With rows of priority 3, 2, 1, cnt is 4 and they show as
                    // 1, 2, 3, so the first row displays as priority 1.
                    cnt = Convert.ToInt32(dt.Rows[0]["Priority"]) + 1;
                }

                if (vRuleId == 0)
                {
                    reqSTr = "0,ALL";

                }
                else
                {
                    // With no requester row, ReqestedBy stays an empty string.
                    if (dtrequest.Rows.Count > 0)
                    {
                        reqSTr = dtrequest.Rows[0]["RequestBy"].ToString() + "," + dtrequest.Rows[0]["RoleName"].ToString();
                    }
                }
                foreach (DataRow dr in dt.Rows)
                {
                    int reqPriority = cnt - Convert.ToInt32(dr["Priority"]);
                    vApproveStr += dr["ApprovedBy"] + "," + dr["RoleName"] + "," + reqPriority + "," + dr["Type"] + "!";
                }
                if (vApproveStr != "")
                {
                    // Drops the trailing '!' added after the last entry.
                    vApproveStr = vApproveStr.Remove(vApproveStr.Length - 1);
                    ApproveRules.Add("ApprovalStr", vApproveStr);
                    ApproveRules.Add("ReqestedBy", reqSTr);
                }
                else
                {
                    // With no detail rows only ApprovalStr is sent and the ReqestedBy key is
                    // absent, so clients must handle a missing key.
                    ApproveRules.Add("ApprovalStr", "");
                }
                return giveJson(ApproveRules);

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "GetApprovalStr :" + ex.Message;
                return null;
            }


        }

        /// <summary>
        /// Serializes the dictionary to a JSON object with Jayrock, e.g. {"Success":"1","data":""}.
        /// </summary>
        private String giveJson(Object convertme)
        {
            return JsonConvert.ExportToString(convertme);
        }
        #endregion
        #region Update

        // ------------- Delete Rule and Rule Detail ------- //

        public bool DeleteApprovalRuleMain(int vRuleId)
        {
            // Removes the rule header first, then all its detail rows. If the header delete fails,
            // the details are left untouched. If the detail delete fails, the header is already
            // gone and false is returned.
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.DeleteApprovalRuleMaster(vRuleId);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                bool deleteRuleDetail = objExpApprDB.DeleteAllApprovalDetails(vRuleId);
                if (deleteRuleDetail == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "DeleteApprovalRuleMain : " + ex.Message;
                return false;
            }


        }


        // ------------- Start Edit Rule Section -------------------- //
        public string UpdateApproveRulesJson(int vRuleId, int vRequestBy, string vApprovalString, string vRuleName, int vUpdatedBy, int vType)
        {
            // vApprovalString uses the same approverId,priority entries split by '!' as on
            // creation. The stored detail rows are loaded into a table that works as a to-do list:
            // rows matched by submitted entries are removed from it, and whatever remains at the
            // end is deleted from the rule. Each add, priority change, name change and requester
            // change writes an audit entry through AddLogApprovalRules.
            try
            {
                ClearErrors();
                // Finds which rule, if any, already covers this requester and type; that may be
                // the rule being edited.
                int vRuleExits = objExpApprDB.CheckApprovalRulesExitsOrNot(vRequestBy, vType);
                if (vRuleExits == 0)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }

                }

                // An edit may proceed when the rule found for this requester and type is the rule
                // being edited, or when no rule covers the requester yet (a new requester). The
                // master update, after the approvers, is skipped only for vRuleId 0.
                if (vRuleId == vRuleExits || vRuleExits == 0)
                {
                    // An empty string skips the whole approver section, so stored approvers and
                    // requester stay as they are and only the master row is updated.
                    if (vApprovalString != "")
                    {
                        DataTable dt = objExpApprDB.GetRuleDetail(vRuleId);
                        if (dt == null)
                        {
                            throw new Exception(objExpApprDB.ErrorLog);

                        }
                        // The first detail row supplies the stored name and requester that the new
                        // values are compared against. A rule saved without approvers has no row, so
                        // the new values stand for the stored ones and no name or requester change
                        // is logged.
                        string vRuleNametemp = vRuleName;
                        int vReqBytemp = vRequestBy;
                        if (dt.Rows.Count > 0)
                        {
                            vRuleNametemp = Convert.ToString(dt.Rows[0]["RuleName"]);
                            vReqBytemp = Convert.ToInt32(dt.Rows[0]["RequestBy"]);
                        }

                        string[] vApprovedByStr = vApprovalString.Split('!');
                        int cnt = 0;
                        foreach (var vApprvStr in vApprovedByStr)
                        {

                            string[] strVariable = vApprvStr.Split(',');
                            int vApprBy = Convert.ToInt32(strVariable[0]);
                            int vPrority = Convert.ToInt32(strVariable[1]);
                            // Matches on the stored requester, not the new one, because the
                            // requester change is applied only after this loop.
                            DataRow[] drow = dt.Select("RequestBy= '" + vReqBytemp + "' and ApprovedBy= '" + vApprBy + "'");
                            if (drow.Length == 0)
                            {
                                // A new approver is inserted with the new requester and logged as
                                // "Add Rule" with old value "0".
                                bool aResult = AddApproveRules(vRequestBy, vApprBy, vPrority, vRuleId);
                                if (aResult == false)
                                {
                                    throw new Exception(vErrorLog);
                                }
                                bool logIns = AddLogApprovalRules(vRuleId, "Add Rule", "0", Convert.ToString(vApprBy), vUpdatedBy);
                                if (logIns == false)
                                {
                                    throw new Exception(vErrorLog);
                                }
                                cnt++;
                            }
                            else
                            {
                                int tmpAppBy = Convert.ToInt32(drow[0]["ApprovedBy"]);
                                int tmpPriority = Convert.ToInt32(drow[0]["Priority"]);
                                // With the same priority there is nothing to write; removing the
                                // row keeps it out of the final delete loop. Because the row is
                                // gone, a repeated entry such as "12,1!12,1" finds no row the
                                // second time and is inserted again.
                                if ((vPrority == tmpPriority) && (vApprBy == tmpAppBy))
                                {
                                    dt.Rows.Remove(drow[0]);
                                }
                                else if (vPrority != tmpPriority)
                                {
                                    // The priority update is keyed by the stored requester; the
                                    // row is then removed from the table so the delete loop leaves
                                    // it alone.
                                    bool bResult = UpdateApprovalRules(vReqBytemp, vApprBy, vPrority, vRuleId);
                                    if (bResult == false)
                                    {
                                        throw new Exception(vErrorLog);
                                    }
                                    bool logIns = AddLogApprovalRules(vRuleId, "Priority", Convert.ToString(tmpPriority), Convert.ToString(vPrority), vUpdatedBy);
                                    if (logIns == false)
                                    {
                                        throw new Exception(vErrorLog);
                                    }
                                    dt.Rows.Remove(drow[0]);

                                }
                            }




                        }
                        // A name change is only logged here. The name itself is written by
                        // UpdateApproveRuleMaster below.
                        if (vRuleName != vRuleNametemp)
                        {
                            bool rulIns = AddLogApprovalRules(vRuleId, "Rule Name", vRuleNametemp, vRuleName, vUpdatedBy);
                            if (rulIns == false)
                            {
                                throw new Exception(vErrorLog);
                            }
                        }
                        // The requester change is written after the approver loop and logged with
                        // the old and new ids.
                        if (vRequestBy != vReqBytemp)
                        {
                            bool bResult = UpdateApproveRuleRequestBy(vRuleId, vRequestBy);
                            if (bResult == false)
                            {
                                throw new Exception(vErrorLog);
                            }
                            bool logIns = AddLogApprovalRules(vRuleId, "Request By", Convert.ToString(vReqBytemp), Convert.ToString(vRequestBy), vUpdatedBy);
                            if (logIns == false)
                            {
                                throw new Exception(vErrorLog);
                            }
                        }
                        // Rows still in the table were absent from the submitted string; each is
                        // removed from the rule and then passed to DeleteApprovedBy by approver
                        // id. These deletions write no audit entry.
                        foreach (DataRow dr in dt.Rows)
                        {
                            int tmpAppByDel = Convert.ToInt32(dr["ApprovedBy"]);
                            int tmpReqByDel = Convert.ToInt32(dr["RequestBy"]);
                            bool bResult = DeleteApprovalRules(tmpReqByDel, tmpAppByDel, vRuleId);
                            if (bResult == false)
                            {
                                throw new Exception(vErrorLog);
                            }
                            bool dResult = objExpApprDB.DeleteApprovedBy(tmpAppByDel);
                            if (dResult == false)
                            {
                                throw new Exception(objExpApprDB.ErrorLog);
                            }
                        }
                    }

                    // Rule id 0 has no master row to update. A false without an error flag from
                    // UpdateApproveRuleMaster is ignored, and the reply is still Success "1".
                    if (vRuleId != 0)
                    {
                        bool bResult = UpdateApproveRuleMaster(vRuleId, vRuleName, vUpdatedBy, vType);
                        if (bResult == false)
                        {
                            if (vErrorFlag == true)
                            {
                                throw new Exception(vErrorLog);
                            }

                        }
                    }

                    Dictionary<string, string> ApproveRules = new Dictionary<string, string>();
                    ApproveRules.Add("Success", "1");
                    ApproveRules.Add("data", "");
                    return giveJson(ApproveRules);

                }
                else
                {
                    // Another rule already covers this requester and type, so the edit is refused
                    // before any write.
                    Dictionary<string, string> ApproveRules1 = new Dictionary<string, string>();
                    ApproveRules1.Add("Success", "2");
                    ApproveRules1.Add("data", "Record already exists!");
                    return giveJson(ApproveRules1);

                }

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "UpdateApproveRulesJson : " + ex.Message;
                Dictionary<string, string> ApproveRules = new Dictionary<string, string>();
                ApproveRules.Add("Success", "0");
                ApproveRules.Add("data", ErrorLog);
                return giveJson(ApproveRules);
            }
        }
        /// <summary>
        /// Writes one audit entry. vType names the kind of change ("Add Rule", "Priority", "Rule
        /// Name" or "Request By" in UpdateApproveRulesJson), and the old and new values are passed
        /// as text.
        /// </summary>
        public bool AddLogApprovalRules(int vApproveRuleId, string vType, string vOldValue, string vNewValue, int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.AddLogApprovalRules(vApproveRuleId, vType, vOldValue, vNewValue, vCreatedBy);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "AddLogApprovalRules : " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Changes the priority of the row identified by requester, approver and rule; any false
        /// from the helper is a failure.
        /// </summary>
        public bool UpdateApprovalRules(int vRequestBy, int vApprovedBy, int vPriority, int vRuleId)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.UpdateApprovalRules(vRequestBy, vApprovedBy, vPriority, vRuleId);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "UpdateApprovalRules : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Rewrites name, type and updater, stamped with the current local time. Like
        /// CheckRequestBy, a false without a helper error returns false with ErrorFlag clear.
        /// </summary>
        public bool UpdateApproveRuleMaster(int vRuleId, string vRuleName, int vUpdtBy, int vType)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.UpdateApproveRuleMaster(vRuleId, vRuleName, vUpdtBy, System.DateTime.Now, vType);
                if (bResult == false)
                {

                    if (objExpApprDB.ErrorFlag == true)
                        throw new Exception(objExpApprDB.ErrorLog);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "UpdateApproveRuleMaster : " + ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Sets the rule's requester; any false from the helper is a failure.
        /// </summary>
        public bool UpdateApproveRuleRequestBy(int vRuleId, int vRequestBy)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.UpdateApproveRuleRequestBy(vRuleId, vRequestBy);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "UpdateApproveRuleRequestBy : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes the single approver row for this requester, approver and rule.
        /// </summary>
        public bool DeleteApprovalRules(int vRequestBy, int vApprovedBy, int vRuleId)
        {
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.DeleteApprovalRules(vRequestBy, vApprovedBy, vRuleId);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;

            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "DeleteApprovalRules : " + ex.Message;
                return false;
            }
        }

        // -------- Rule Edit Done -------- //


        public bool AddAttActionLog(int vEmpId, int vUserId, DateTime vCreatedOn, int vActionStatus)
        {
            // Passes the action to the helper's expense action log; any false from the helper sets
            // ErrorFlag and returns false.
            try
            {
                ClearErrors();
                bool bResult = objExpApprDB.AddExpActionLog(vEmpId, vUserId, System.DateTime.Now, vActionStatus);
                if (bResult == false)
                {
                    throw new Exception(objExpApprDB.ErrorLog);
                }
                return true;
            }
            catch (Exception e)
            {
                vErrorFlag = true;
                vErrorLog = "AddAttActionLog : " + e.Message;
                return false;
            }
        }
        #endregion


        /// <summary>
        /// Search variant of the XML export. It filters and orders rows through the helper's
        /// search, formats dates for LocaleId, and adds a reqType element from the Type column. A
        /// null table without a helper error returns true with no file written.
        /// </summary>
        public bool PopulateApprovalRuleXML(int vTLAttApprId, int vlimit, string vMode, string vSearchString, string vOrderCol, string vFilePath)
        {
            try
            {
                ClearErrors();
                // A null format aborts before the search, with objCommon's log as the error text.
                vDateFormate = objCommon.GetDateFormate(vLocaleId);
                if (vDateFormate == null)
                {
                    throw new Exception(objCommon.ErrorLog);
                }
                DataTable dt = objExpApprDB.PopulateApprovalRuleSearch(vTLAttApprId, vlimit, vMode, vSearchString, vOrderCol);
                if (dt == null)
                {
                    if (objExpApprDB.ErrorFlag)
                    {
                        throw new Exception(objExpApprDB.ErrorLog);
                    }
                    return true;

                }


                XmlDocument doc = new XmlDocument();

                // Create the XML Declaration, and append it to XML document
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(dec);

                XmlElement root = doc.CreateElement("AttApprovalRules");
                doc.AppendChild(root);
                int totalRecord = dt.Rows.Count;

                XmlElement RecSet = doc.CreateElement("RowCount");
                RecSet.InnerText = Convert.ToString(totalRecord);
                root.AppendChild(RecSet);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    XmlElement Rule = doc.CreateElement("Rule");
                    root.AppendChild(Rule);
                    XmlElement Id = doc.CreateElement("Id");
                    Id.InnerText = dr["Id"].ToString();
                    Rule.AppendChild(Id);

                    XmlElement RuleName = doc.CreateElement("RuleName");
                    RuleName.InnerText = dr["RuleName"].ToString();
                    Rule.AppendChild(RuleName);

                    XmlElement CreatedBy = doc.CreateElement("CreatedBy");
                    CreatedBy.InnerText = Convert.ToString(dr["CreatedBy"]);
                    Rule.AppendChild(CreatedBy);

                    XmlElement CreatedOn = doc.CreateElement("CreatedOn");
                    // The value goes through ToString before parsing, so a DBNull date becomes an
                    // empty string and Convert.ToDateTime throws FormatException, failing the
                    // export.
                    CreatedOn.InnerText = objCommon.DisplayDateTimeFormate(vLocaleId,vDateFormate, Convert.ToDateTime(dr["CreatedOn"].ToString()));
                    Rule.AppendChild(CreatedOn);

                    XmlElement UpdatedBy = doc.CreateElement("UpdatedBy");
                    UpdatedBy.InnerText = Convert.ToString(dr["UpdatedBy"]);
                    Rule.AppendChild(UpdatedBy);


                    XmlElement UpdatedOn = doc.CreateElement("UpdatedOn");
                    UpdatedOn.InnerText = objCommon.DisplayDateTimeFormate(vLocaleId,vDateFormate, Convert.ToDateTime(dr["UpdatedOn"].ToString()));
                    Rule.AppendChild(UpdatedOn);

                    XmlElement Reqtype = doc.CreateElement("reqType");
                    Reqtype.InnerText = dr["Type"].ToString();
                    Rule.AppendChild(Reqtype);


                }

                doc.Save(vFilePath);
                return true;
            }
            catch (Exception ex)
            {
                vErrorFlag = true;
                vErrorLog = "PopulateEmpApprovalRule :" + ex.Message;
                return false;
            }
        }

    }

}
