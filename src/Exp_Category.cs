/*
 * Manages expense categories for one account. Grid data from ExpDataHelper is written out as an
 * XML file. Add, update and delete requests arrive as JSON, and setExpFuelCatJson parses each one
 * into public fields before picking the data-helper call from flag_cat. Payment methods and
 * filtered category/payment pairs are returned as JSON strings. The XML and save entry points
 * report failure through ErrorFlag and ErrorLog rather than throwing, while the action, dropdown
 * and filter methods let exceptions reach their caller.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Xml;
using Common;
using System.Collections.Generic;
using Jayrock.Json.Conversion;
using Jayrock.Json;

namespace BeldeRix
{
    public class Exp_Category
    {
        private int cAccountId;
        private Validations.CommonValidate ocCommValid;
        private CheckACL.ACLCheck ocACLclass;
        private ACLI.Acl ocACL;
        private ExpDataHelper ocExpDB;
        private Add_Exp objAdd_Exp;
        /// <summary>
        /// Error state for the last PopulateExpFuelCategoryXML or SaveExpFuelCatMaster call. Each
        /// of them calls ClearErrors first, and their catch blocks fill these fields in place of
        /// rethrowing.
        /// </summary>
        bool cErrorFlag;
        string cErrorLog;
        /// <summary>
        /// setExpFuelCatJson and FilterCatAndPayById write these from incoming JSON. A key missing
        /// from a request keeps the value stored by an earlier call on the same instance, so a
        /// reused instance can carry an id into a later add, update, delete or filter.
        /// </summary>
        public int catId,glId,payTypeId,cat_Type;
        public string catName, glCode;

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

        /// <summary>
        /// Each helper is created with the same account id passed here.
        /// </summary>
        public Exp_Category(int AccountId)
        {
            cAccountId = AccountId;
            ocCommValid = new Validations.CommonValidate();
            ocCommon = new Common.clsComman(AccountId);
            ocACLclass = new CheckACL.ACLCheck(AccountId);
            ocACL = new ACLI.Acl(AccountId);
            ocExpDB = new ExpDataHelper(AccountId);
            objAdd_Exp = new Add_Exp(AccountId);
        }

        #region To convert used to json
        /// <summary>
        /// To convert used to json
        /// </summary>
        /// <param name="convertme"></param>
        /// <returns></returns>
        private string giveJson(object convertme)
        {
            // Jayrock serializes a List of Dictionary as a JSON array of objects; every value is a
            // string, because callers fill the dictionaries with Convert.ToString results.
            return Jayrock.Json.Conversion.JsonConvert.ExportToString(convertme);
        }
        #endregion

        #region For Filling grid
        /// <summary>
        /// Writes one page of categories to pFilePath and returns true. On any failure it returns
        /// false and sets ErrorLog to the method name plus the exception message, instead of
        /// throwing. vLimit, vPageNo, vMode, vSearch and flag are passed unchanged to
        /// GetExpCategory.
        /// </summary>
        public bool PopulateExpFuelCategoryXML(int vLimit, String vMode, int vPageNo, string vSearch, String pFilePath, int flag)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocExpDB.GetExpCategory(vLimit, vPageNo, vMode, vSearch, flag);
                // A null table with ocExpDB.ErrorFlag set becomes an exception carrying
                // ocExpDB.ErrorLog, which the catch below prefixes and stores.
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag == true)
                        throw new Exception(ocExpDB.ErrorLog);
                }
                XmlDocument xmldoc = new XmlDocument();
                XmlDeclaration xmldec = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldec);

                XmlProcessingInstruction pi = null;
                // The xml-stylesheet processing instruction links the saved file to
                // TeamRequest.xslt, so the XML can be rendered with that transform.
                string piText = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmldoc.CreateProcessingInstruction("xml-stylesheet", piText);
                xmldoc.AppendChild(pi);

                XmlElement nodeExpCategories = xmldoc.CreateElement("ExpCategories");
                xmldoc.AppendChild(nodeExpCategories);

                XmlElement subNode;

                // An empty table still yields a file holding the declaration, the stylesheet
                // instruction and an empty ExpCategories root.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // These locals shadow the public fields of the same names, so building the
                        // grid never changes catId, catName, glId or glCode on the instance.
                        int catId = Convert.ToInt32(dr["CateId"]);
                        string catName = Convert.ToString(dr["CateName"]);
                        int glId = Convert.ToInt32(dr["GLId"]);
                        string glCode = Convert.ToString(dr["GLCode"]);
                        int payid = Convert.ToInt32(dr["PaymentId"]);
                        string pay_Name = Convert.ToString(dr["PaymentName"]);

                        // Each row becomes one Category element with six children in a fixed
                        // order: cat_id, cat_name, gl_id, gl_code, pay_id, pay_name. A DBNull in
                        // an id column makes Convert.ToInt32 throw, which ends the whole export in
                        // the catch.
                        XmlElement subRoot = xmldoc.CreateElement("Category");
                        nodeExpCategories.AppendChild(subRoot);

                        subNode = xmldoc.CreateElement("cat_id");
                        subNode.InnerText = Convert.ToString(catId);
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("cat_name");
                        subNode.InnerText = catName;
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("gl_id");
                        subNode.InnerText = Convert.ToString(glId);
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("gl_code");
                        subNode.InnerText = glCode;
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("pay_id");
                        subNode.InnerText = Convert.ToString(payid);
                        subRoot.AppendChild(subNode);

                        subNode = xmldoc.CreateElement("pay_name");
                        subNode.InnerText = pay_Name;
                        subRoot.AppendChild(subNode);


                    }
                }

                // XmlDocument.Save creates or overwrites the file at pFilePath.
                xmldoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "PopulateExpFuelCategoryXML :-" + ex.Message;
                return false;
            }
        }
        #endregion

        #region To Save MEthod
        /// <summary>
        /// An empty pJson returns true with nothing done. Otherwise setExpFuelCatJson does the
        /// work, and any exception from it or from the data helper lands in the catch. The caller
        /// therefore sees true, or false with ErrorLog such as "SaveExpFuelCatMaster :-" followed
        /// by the helper's message.
        /// </summary>
        public bool SaveExpFuelCatMaster(string pJson, int pEmpId)
        {
            try
            {
                ClearErrors();
                if (pJson != "")
                {
                    bool blnValue = setExpFuelCatJson(pJson, pEmpId);

                    // setExpFuelCatJson returns false only when flag_cat is missing or is not 1, 2
                    // or 3, because each action method either returns true or throws. ErrorFlag
                    // was cleared at the start and is not set on that path, so this case takes the
                    // "Unknown exception" branch.
                    if (blnValue == false)
                    {
                        if (ErrorFlag == true)
                        {
                            throw new Exception("setExpJson :-" + ErrorLog);
                        }
                        else
                        {
                            throw new Exception("Unknown exception in setExpJson");
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "SaveExpFuelCatMaster :-" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Parses pJson, copies each key it recognises into the public fields, then dispatches on
        /// flag_cat. For example, {"flag_cat":"3","exp_cat_id":"12"} sets catId to 12 and calls
        /// DeleteExpFuelCatMaster(12). Malformed JSON, or a non-numeric id, makes the import or
        /// Convert.ToInt32 throw, and the exception is left to the caller.
        /// </summary>
        public bool setExpFuelCatJson(string pJson, int pEmpId)
        {
            int flagVal = 0;

            JsonObject JOCategory = JsonConvert.Import<JsonObject>(pJson);

            if (JOCategory.Contains("exp_cat_id"))
            {
                // An empty string maps to 0 here, so Convert.ToInt32 is never handed an empty id.
                catId = JOCategory["exp_cat_id"].ToString() == "" ? 0 : Convert.ToInt32(JOCategory["exp_cat_id"].ToString());
            }
            if (JOCategory.Contains("exp_cat_name"))
            {
                catName = JOCategory["exp_cat_name"].ToString() == null ? "" : JOCategory["exp_cat_name"].ToString();
            }
            if (JOCategory.Contains("gl_id"))
            {
                glId = JOCategory["gl_id"].ToString() == "" ? 0 : Convert.ToInt32(JOCategory["gl_id"].ToString());
            }
            if (JOCategory.Contains("gl_code"))
            {
                glCode = JOCategory["gl_code"].ToString() == null ? "" : JOCategory["gl_code"].ToString();
            }
            if (JOCategory.Contains("pay_type_id"))
            {
                payTypeId = JOCategory["pay_type_id"].ToString() == "" ? 0 : Convert.ToInt32(JOCategory["pay_type_id"].ToString());
            }
            if (JOCategory.Contains("exp_cat_type"))
            {
                cat_Type = JOCategory["exp_cat_type"].ToString() == null ? 0 : Convert.ToInt32(JOCategory["exp_cat_type"].ToString());
            }
            if (JOCategory.Contains("flag_cat"))
            {
                // flagVal stays 0 when flag_cat is absent. No case in the switch then runs, and
                // the method returns false.
                flagVal = JOCategory["flag_cat"].ToString() == null ? 0 : Convert.ToInt32(JOCategory["flag_cat"].ToString());
            }

            bool outPut = false;
            // Add passes neither catId nor glId, Update passes every field, and Delete needs only
            // catId.
            switch (flagVal)
            {
                case 1:
                    outPut = AddExpFuelCatMaster(glCode, catName, payTypeId, pEmpId, cat_Type);
                    break;
                case 2:
                    outPut = UpdateExpFuelCatMaster(catId, catName, glId, glCode, payTypeId, pEmpId, cat_Type);
                    break;
                case 3:
                    outPut = DeleteExpFuelCatMaster(catId);
                    break;
            }
            return outPut;
        }

        /// <summary>
        /// All three action methods follow one pattern. A false result from ocExpDB with its
        /// ErrorFlag set becomes an exception carrying ocExpDB.ErrorLog; otherwise the method
        /// returns true. Callers therefore see true or an exception, never false.
        /// </summary>
        public bool DeleteExpFuelCatMaster(int vCatId)
        {
            bool retValue = ocExpDB.DelExpCatMaster(vCatId);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }

        public bool AddExpFuelCatMaster(string gLCode, string catName, int payId, int pEmpId, int catType)
        {
            bool retValue = ocExpDB.StoreExpCategory(gLCode, catName, payId, pEmpId, catType);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }

        public bool UpdateExpFuelCatMaster(int catId, string catName, int glId, string GLCODE, int PayId, int pEmpId, int catType)
        {
            bool retValue = ocExpDB.UpdateExpCateGory(catId, catName, glId, GLCODE, PayId, pEmpId, catType);
            if (retValue == false)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            return true;
        }
        #endregion

        #region For Payment Method drop down
        /// <summary>
        /// Returns the payment methods as a JSON array shaped like
        /// [{"pay_id":"1","pay_name":"..."}]. It has no catch, so a data-helper error reaches the
        /// caller as an exception, not through ErrorFlag.
        /// </summary>
        public string GetPaymentMastEntry()
        {
            DataTable dt = ocExpDB.GetPaymentMethod();
            if (dt == null)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            var outpt = new List<Dictionary<String, String>>();
            foreach (DataRow dr in dt.Rows)
            {
                var Id = Convert.ToString(dr["Id"]);
                var Naem = Convert.ToString(dr["Name"]);
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("pay_id", Id);
                dict.Add("pay_name", Naem);
                outpt.Add(dict);
            }
            return giveJson(outpt);
        }
        #endregion

        #region  To Filter Category
        /// <summary>
        /// To Filter Category
        /// </summary>
        /// <param name="pJson"></param>
        /// <returns></returns>
        public string FilterCatAndPayById(string pJson)
        {
            // Reads cat_id, pay_id and cat_type from pJson and returns the matching rows from
            // GetCatPayById as a JSON array with cat_id, cat_name, pay_id and pay_name strings.
            // catId and payTypeId are instance fields, so a key absent from the request reuses the
            // value an earlier call stored. Exceptions are not caught here.
            int vCatType = 0;

            JsonObject JOCategory = JsonConvert.Import<JsonObject>(pJson);

            if (JOCategory.Contains("cat_id"))
            {
                catId = JOCategory["cat_id"].ToString() == "" ? 0 : Convert.ToInt32(JOCategory["cat_id"].ToString());
            }
            if (JOCategory.Contains("pay_id"))
            {
                payTypeId = JOCategory["pay_id"].ToString() == "" ? 0 : Convert.ToInt32(JOCategory["pay_id"].ToString());
            }
            if (JOCategory.Contains("cat_type"))
            {
                // vCatType is a local, so unlike catId and payTypeId it falls back to 0 when
                // cat_type is absent.
                vCatType = JOCategory["cat_type"].ToString() == null ? 0 : Convert.ToInt32(JOCategory["cat_type"].ToString());
            }
            DataTable dt = ocExpDB.GetCatPayById(catId, payTypeId, vCatType);
            if (dt == null)
            {
                if (ocExpDB.ErrorFlag == true)
                    throw new Exception(ocExpDB.ErrorLog);
            }
            var outpt = new List<Dictionary<String, String>>();
            foreach (DataRow dr in dt.Rows)
            {
                var cate_Id = Convert.ToString(dr["Id"]);
                var cate_Naem = Convert.ToString(dr["Name"]);
                var pay_Id = Convert.ToString(dr["PayId"]);
                var pay_Name = Convert.ToString(dr["PayName"]);
               
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("cat_id", cate_Id);
                dict.Add("cat_name", cate_Naem);
                dict.Add("pay_id", pay_Id);
                dict.Add("pay_name", pay_Name);
                outpt.Add(dict);
            }
            return giveJson(outpt);
        }
        #endregion
    }
}
