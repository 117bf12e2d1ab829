/*
 * Manages GL code records for one account. PopulateExpGLCodeXML writes a page of GL codes, each
 * with its category, to an XML file. SaveExpGLCodeMaster takes a JSON request, which
 * setExpGLCodeJson parses into public fields before adding, updating or deleting through
 * ExpDataHelper according to flag_glCode. Populate and Save report failure by returning false with
 * ErrorFlag and ErrorLog set. The action methods throw instead, and Save turns those exceptions
 * into the same flag-and-log result.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Xml;
using Common;
using Jayrock.Json.Conversion;
using Jayrock.Json;

namespace BeldeRix
{
    public class Exp_GLCode
    {
        private int cAccountId;
        private Validations.CommonValidate ocCommValid;
        private CheckACL.ACLCheck ocACLclass;
        private ACLI.Acl ocACL;
        private ExpDataHelper ocExpDB;
        private Add_Exp objAdd_Exp;
        /// <summary>
        /// Error state for Populate and Save; ClearErrors resets it at the start of each call.
        /// </summary>
        bool cErrorFlag;
        string cErrorLog;
        /// <summary>
        /// setExpGLCodeJson fills these fields. A key missing from a request keeps the value from
        /// an earlier request on the same instance, so a reused instance can send a stale id to the
        /// data helper.
        /// </summary>
        public int catId;
        public string gLcode;
        public int gLId;
        public string catName;


        int vLocaleId;

        public int LocaleId
        {
            get { return vLocaleId; }
            set { vLocaleId = value; }
        }
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }
        public Boolean ErrorFlag
        {
            get { return (cErrorFlag); }
            set { cErrorFlag = value; }
        }
        public string ErrorLog
        {
            get { return (cErrorLog); }
            set { cErrorLog = value; }
        }
        private global::Common.clsComman ocCommon = null;

        public Exp_GLCode(int AccountId)
        {
            cAccountId = AccountId;
            ocCommValid = new Validations.CommonValidate();
            ocCommon = new Common.clsComman(AccountId);
            ocACLclass = new CheckACL.ACLCheck(AccountId);
            ocACL = new ACLI.Acl(AccountId);
            ocExpDB = new ExpDataHelper(AccountId);
            objAdd_Exp = new Add_Exp(AccountId);
        }

        #region For Filling Grid for GL Code Master
        /// <summary>
        /// Writes an ExpenseCode root holding one ExpenseGLCode element per row, each with GL_Id,
        /// cat_id, cat_name and GL_Code, and adds no stylesheet instruction. Paging and search
        /// arguments go straight to GetExpGLCodeforGrid, which takes vMode before vPage. Any
        /// failure returns false with ErrorFlag set instead of throwing.
        /// </summary>
        public bool PopulateExpGLCodeXML(int vLimit, String vMode, int vPage, string vSearch, String pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocExpDB.GetExpGLCodeforGrid(vLimit, vMode, vPage, vSearch);
                if (dt == null)
                {
                    // A null table with ocExpDB.ErrorFlag set becomes an exception carrying
                    // ocExpDB.ErrorLog, which the catch below stores.
                    if (ocExpDB.ErrorFlag == true)
                        throw new Exception(ocExpDB.ErrorLog);
                }
                XmlDocument xmldoc = new XmlDocument();
                XmlDeclaration xmldec = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldec);

                XmlElement nodeExpenseCode = xmldoc.CreateElement("ExpenseCode");
                xmldoc.AppendChild(nodeExpenseCode);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // These locals shadow the instance fields, so the export leaves catId and
                        // the other public fields unchanged.
                        int glId = Convert.ToInt32(dr["GLId"]);
                        int catId = Convert.ToInt32(dr["ExpCatId"]);
                        string catName = Convert.ToString(dr["ExpCatName"]);
                        string gLCode = Convert.ToString(dr["GLCode"]);


                        XmlElement subRoot = xmldoc.CreateElement("ExpenseGLCode");
                        nodeExpenseCode.AppendChild(subRoot);

                        XmlElement subNode;

                        subNode = xmldoc.CreateElement("GL_Id");
                        subNode.InnerText = Convert.ToString(glId);
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("cat_id");
                        subNode.InnerText = Convert.ToString(catId);
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("cat_name");
                        subNode.InnerText = catName;
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("GL_Code");
                        subNode.InnerText = gLCode;
                        subRoot.AppendChild(subNode);
                    }
                }

                // Creates or overwrites the file. An empty table still saves a declaration and an
                // empty ExpenseCode root.
                xmldoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpFuelDetails :-" + ex.Message;
                return false;
            }
        }
        #endregion

        #region For saving GL code
        /// <summary>
        /// An empty pJson returns true with nothing done. Exceptions from parsing or from the
        /// action methods are caught, giving false with ErrorLog such as "SaveExpGLCodeMaster :-"
        /// followed by the message.
        /// </summary>
        public bool SaveExpGLCodeMaster(string pJson, int pEmpId)
        {
            try
            {
                ClearErrors();
                if (pJson != "")
                {
                    bool blnValue = setExpGLCodeJson(pJson, pEmpId);

                    // A false result means flag_glCode was missing or not 1, 2 or 3, since the
                    // action methods return true or throw. ErrorFlag is still clear at that point,
                    // so this leads to the "Unknown exception" message.
                    if (blnValue == false)
                    {
                        if (ErrorFlag == true)
                        {
                            throw new Exception("setExpGLCodeJson :-" + ErrorLog);
                        }
                        else
                        {
                            throw new Exception("Unknown exception in setExpGLCodeJson");
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "SaveExpGLCodeMaster :-" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Parses pJson into the public fields and dispatches on flag_glCode: 1 adds, 2 updates, 3
        /// deletes. For example, {"flag_glCode":"2","gl_id":"7","cat_id":"4","gl_code":"A1"} calls
        /// UpdateExpGLCodeMaster(7, 4, "A1", pEmpId). Malformed JSON or a non-numeric id throws to
        /// the caller.
        /// </summary>
        public bool setExpGLCodeJson(string pJson, int pEmpId)
        {
            int flagVal = 0;

            JsonObject JOGLCode = JsonConvert.Import<JsonObject>(pJson);

            if (JOGLCode.Contains("gl_id"))
            {
                // An empty string maps to 0, so Convert.ToInt32 is never given an empty id.
                gLId = JOGLCode["gl_id"].ToString() == "" ? 0 : Convert.ToInt32(JOGLCode["gl_id"].ToString());
            }
            if (JOGLCode.Contains("cat_id"))
            {
                catId = JOGLCode["cat_id"].ToString() == "" ? 0 : Convert.ToInt32(JOGLCode["cat_id"].ToString());
            }
            if (JOGLCode.Contains("gl_code"))
            {
                gLcode = JOGLCode["gl_code"].ToString() == null ? "" : JOGLCode["gl_code"].ToString();
            }
            if (JOGLCode.Contains("flag_glCode"))
            {
                // Without flag_glCode, flagVal stays 0, no action runs and the method returns
                // false.
                flagVal = JOGLCode["flag_glCode"].ToString() == null ? 0 : Convert.ToInt32(JOGLCode["flag_glCode"].ToString());
            }

            bool outPut = false;
            switch (flagVal)
            {
                case 1:
                    outPut = AddExpGLCodeMaster(catId, gLcode, pEmpId);
                    break;
                case 2:
                    outPut = UpdateExpGLCodeMaster(gLId, catId, gLcode, pEmpId);
                    break;
                case 3:
                    outPut = DeleteExpGLCodeMaster(gLId);
                    break;
            }
            return outPut;
        }

        /// <summary>
        /// Add, update and delete share one pattern. When ocExpDB returns false with its ErrorFlag
        /// set, they throw with its ErrorLog; otherwise they return true.
        /// </summary>
        public bool DeleteExpGLCodeMaster(int vGLId)
        {
            bool retValue = ocExpDB.DelExpGLCodeMaster(vGLId);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }

        public bool AddExpGLCodeMaster(int catId, string gLcode, int pEmpId)
        {
            bool retValue = ocExpDB.StoreExpGLCode(catId, gLcode, pEmpId);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }

        public bool UpdateExpGLCodeMaster(int glId, int catId, string gLcode, int pEmpId)
        {
            bool retValue = ocExpDB.UpdateExpGLcode(glId, catId, gLcode, pEmpId);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }
        #endregion
    }
}
