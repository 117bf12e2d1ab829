/*
 * Turns account-scoped expense, branch, credit-card and request-type data into XML files saved at
 * a path the caller gives, or into JSON strings built by giveJson. Each method asks a helper
 * (ocExpDB, ocCCDBH, ocCredit, ObjBranch or ocCommon) for a DataTable or a result code. When the
 * helper signals failure through its own ErrorFlag, the method rethrows the helper's ErrorLog.
 * Every method catches its exceptions, sets cErrorFlag, writes cErrorLog prefixed with a method
 * tag, and returns false, null or a Success "0" JSON. Callers must read ErrorFlag and ErrorLog
 * after a failed call, because nothing propagates out.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Data;

namespace BeldeRix
{
    public partial class Exp_Manager
    {
        /// <summary>
        /// Every helper is created once in the constructor and bound to the same account id; the
        /// methods in this file call ocExpDB, ocCCDBH, ocCredit, ocCommon and ObjBranch.
        /// </summary>
        private Validations.CommonValidate ocCommValid;
        private Add_Exp ocExp;
        private CheckACL.ACLCheck ocACLclass;
        private ACLI.Acl ocACL;
        private Add_Fuel ocFuel;
        private AddCar ocCar;
        private ExpDataHelper ocExpDB;
        private CommonXMLS.CommonXML ocCoXML;
        private ErrorHandler.ErrorHandlerClass objWEL;
        private Add_BPNumber ocAddBPN;
        private CreditCardDBHelper ocCCDBH;
        private CreditCard ocCredit;
        private global::Common.clsComman ocCommon = null;
        private Organization.Branch ObjBranch = null;
 
        /// <summary>
        /// The account passed to the constructor; it is written into the fuel grid XML and forms
        /// one segment of credit-card file URLs.
        /// </summary>
        public int cAccountId;
        /// <summary>
        /// Holds 1207 until a caller sets KeyCode; no method in this file reads it.
        /// </summary>
        private int cKeyCode = 1207;
        public int KeyCode
        {
            get { return cKeyCode; }
            set { cKeyCode = value; }
        }
        /// <summary>
        /// This error state is shared by every method on the instance, so each call overwrites what
        /// the previous call left.
        /// </summary>
        private bool cErrorFlag;
        /// <summary>
        /// Stays null, not empty, until ClearErrors runs or a catch block assigns it.
        /// </summary>
        private string cErrorLog;
        private string cMode;
        /// <summary>
        /// These public fields and the IsSet and IsRequest properties read and write the same
        /// storage, so both routes see each other's changes.
        /// </summary>
        public int cIsSet = 0, cIsRequest = 0;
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
        /// Most public methods call this first, so ErrorFlag and ErrorLog describe only the latest
        /// call.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false; cErrorLog = string.Empty;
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

        #region Public Constructor

        /// <summary>
        /// Builds every helper eagerly with the same AccountId. A constructor that throws in any
        /// helper fails the whole manager, because nothing here catches it.
        /// </summary>
        public Exp_Manager(int AccountId)
        {
            cAccountId = AccountId;
            ocExp = new Add_Exp(AccountId);
            ocCommValid = new Validations.CommonValidate();
            ocCommon = new global::Common.clsComman(AccountId);
            ocACLclass = new CheckACL.ACLCheck(AccountId);
            ocACL = new ACLI.Acl(AccountId);
            ocFuel = new Add_Fuel(AccountId);
            ocCar = new AddCar(AccountId);
            ocExpDB = new ExpDataHelper(AccountId);
            ocCoXML = new CommonXMLS.CommonXML(AccountId);
            objWEL = new ErrorHandler.ErrorHandlerClass();
            ocAddBPN = new Add_BPNumber(AccountId);
            ocCCDBH = new CreditCardDBHelper(AccountId);
            ocCredit = new CreditCard(AccountId);

            ObjBranch = new Organization.Branch(AccountId);
        }
        #endregion

        #region Public Methods

        int vACLAccess;
        public int ACLAccess
        {
            get { return vACLAccess; }
            set { vACLAccess = value; }
        }

        /// <summary>
        /// Lists the branches that match vSearchStr for employee vLEmpId. Each branch gets Flag 1
        /// when it already has a row in the expense branch dimension table, and 0 otherwise.
        /// Returns null on failure. This method does not call ClearErrors first, so ErrorFlag keeps
        /// any earlier value when the call succeeds.
        /// </summary>
        public DataTable GetBranchXML(int vLEmpId, string vSearchStr)
        {
            try
            {
                // The columns are added without a type, so they are string columns; BranchId and
                // Flag come back as text such as "5" and "1".
                DataTable dtFinal = new DataTable();
                dtFinal.Columns.Add("BranchId");
                dtFinal.Columns.Add("BranchCode");
                dtFinal.Columns.Add("BranchName");
                dtFinal.Columns.Add("Flag");

                // ObjBranch does the search; this method only joins the result with the dimension
                // data.
                DataTable dtBr = ObjBranch.PopulateBranchLikewise(vSearchStr, vLEmpId);
                if (dtBr == null)
                {
                    // Only a null result with the helper's ErrorFlag set raises the helper's own
                    // message here.
                    if (ObjBranch.ErrorFlag)
                    {
                        throw new Exception(ObjBranch.ErrorLog);
                    }
                }

                // The whole dimension table is loaded once and filtered in memory for each branch,
                // rather than being queried per branch.
                DataTable dtExpBr = ocExpDB.GetExpBranchDimBranchData();
                if (dtExpBr == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // Output rows keep the order of the branch search result.
                foreach (DataRow dr in dtBr.Rows)
                {
                    int vBrid = Convert.ToInt32(dr["Id"]);
                    string vBrCode = Convert.ToString(dr["BranchCode"]);
                    string vBrName = Convert.ToString(dr["BranchName"]);
                    int vFlag = 0;
                    // This builds a DataTable filter such as BranchId='5'. Any match, even several
                    // duplicates, sets Flag to 1, so the flag records presence, not a count.
                    DataRow[] dr1 = dtExpBr.Select("BranchId='" + vBrid + "'");
                    if (dr1.Length > 0)
                    {
                        vFlag = 1;
                    }
                    else
                    {
                        vFlag = 0;
                    }

                    dtFinal.Rows.Add(vBrid, vBrCode, vBrName, vFlag);
                }

                return dtFinal;
            }
            catch (Exception ex)
            {
                // The tag "GetBranchXML :" is prepended, so the log reads "GetBranchXML :"
                // followed by the helper's or runtime's message.
                cErrorFlag = true;
                cErrorLog = "GetBranchXML :" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Passes one branch dimension record to ocExpDB along with the current time as the update
        /// stamp. Returns true on success and false with ErrorLog set on failure.
        /// </summary>
        public bool UpdateExpBranchDimension(int vId, int vBranchId, string vAreaCode, string vRegionCode, int vUserId, int vFlag)
        {
            try
            {
                ClearErrors();
                 // Formatting to whole seconds and converting back drops the sub-second part. For
                 // example, 10:15:30.987 is stored as 10:15:30.
                 string vUpddate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The helper takes vUserId before the area and region codes, which is a different
                // order from this method's parameters; keep the two orders aligned when editing
                // either.
                bool isSucc = ocExpDB.UpdateExpBranchDimension(vId, vBranchId, vUserId, vAreaCode, vRegionCode, Convert.ToDateTime(vUpddate), vFlag);
                // A false result with no helper ErrorFlag is still treated as success and reaches
                // return true.
                if (!isSucc)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateExpBranchDimension :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes one page of the branch dimension list, as selected by vPageNo, vLimit and
        /// vSearchStr in ocExpDB, into an XML file at vFilePath. Returns false with ErrorLog set on
        /// failure.
        /// </summary>
        public bool GetExpBranchDimension(int vPageNo, int vLimit, string vSearchStr, string vFilePath)
        {
            try
            {
                ClearErrors();

                DataTable dt = ocExpDB.GetExpBranchDimension(vPageNo, vLimit, vSearchStr);
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                // The document is shaped as ExpBranchDimension, then a single Branch element, then
                // one Data element per row holding Id, BranchId, BranchName, AreaCode and
                // RegionCode.
                XmlDocument xmldoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);

                XmlElement Node = xmldoc.CreateElement("ExpBranchDimension");
                xmldoc.AppendChild(Node);

                XmlElement Branch = xmldoc.CreateElement("Branch");
                Node.AppendChild(Branch);

                
                // An empty page still produces a file with an empty Branch element.
                // Convert.ToInt32 throws on a DBNull Id or BranchId, which ends in the catch.
                foreach (DataRow dr in dt.Rows)
                {


                    XmlElement Data = xmldoc.CreateElement("Data");
                    Branch.AppendChild(Data);
                    int vId = Convert.ToInt32(dr["Id"]);
                    int vBrid = Convert.ToInt32(dr["BranchId"]);
                    string vBrName = Convert.ToString(dr["BranchName"]);
                    string vAreaCode = Convert.ToString(dr["AreaCode"]);
                    string vRegionCode = Convert.ToString(dr["RegionCode"]);
                    
                    
                    XmlElement Id = xmldoc.CreateElement("Id");
                    
                    Id.InnerText = Convert.ToString(vId);
                    Data.AppendChild(Id);

                    XmlElement BranchId = xmldoc.CreateElement("BranchId");
              
                    BranchId.InnerText = Convert.ToString(vBrid);
                    Data.AppendChild(BranchId);

                    XmlElement BranchName = xmldoc.CreateElement("BranchName");
               
                    BranchName.InnerText = vBrName;
                    Data.AppendChild(BranchName); 
                    
                    XmlElement AreaCode = xmldoc.CreateElement("AreaCode");
     
                    AreaCode.InnerText = vAreaCode;
                    Data.AppendChild(AreaCode);

                    XmlElement RegionCode = xmldoc.CreateElement("RegionCode");
           
                    RegionCode.InnerText = vRegionCode;
                    Data.AppendChild(RegionCode);
               }

                // XmlDocument.Save replaces any existing file at vFilePath; a missing directory or
                // locked file surfaces as an exception caught below.
                xmldoc.Save(vFilePath);
              
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpBranchDimension :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Exports the credit card lines for one card master and status to an XML file. The file
        /// has a CreditCards root holding one Details element per row. Returns false with ErrorLog
        /// set on failure.
        /// </summary>
        public bool GetCredCardCompInComData(int vCredCardMastId, int vStatus, string vFilePath)
        {
            try
            {
                ClearErrors();
                // The declaration and root are built before the query, but nothing is saved unless
                // the whole loop finishes.
                XmlDocument xmldoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);

                XmlElement Node = xmldoc.CreateElement("CreditCards");
                xmldoc.AppendChild(Node);
  
                DataTable dt = ocCCDBH.GetCredCardCompInComData(vCredCardMastId, vStatus);
                if (dt == null)
                {
                    if (ocCCDBH.ErrorFlag)
                    {
                        throw new Exception(ocCCDBH.ErrorLog);
                    }
                }

                // Every listed column must exist in the result, or the indexer throws. DBNull in
                // any numeric or date column also throws through Convert.
                foreach (DataRow dr in dt.Rows)
                {
                    XmlElement Details = xmldoc.CreateElement("Details");
                    Node.AppendChild(Details);
                    int vId = Convert.ToInt32(dr["Id"]);
                    // Dates are rewritten day first, so a row dated 2 March appears as 02-03-...
                    // in the file.
                    string vDate = Convert.ToDateTime(dr["Date"]).ToString("dd-MM-yyyy");
                    string vDesc = Convert.ToString(dr["Description"]);
                    // Amount, Vat and Gross_amt are written with Convert.ToString, so the decimal
                    // separator follows the current culture.
                    decimal vAmount = Convert.ToDecimal(dr["Amount"]);
                    string vFileName = Convert.ToString(dr["FileName"]);
                    decimal vVat = Convert.ToDecimal(dr["Vat"]);
                    decimal vGross = Convert.ToDecimal(dr["Gross_amt"]);
                    int vNil = Convert.ToInt32(dr["Vat_Nil"]);
                    int vCat = Convert.ToInt32(dr["CategoryId"]);
                    string vCatName = Convert.ToString(dr["Category"]);
                    string vBranch = Convert.ToString(dr["BranchName"]);
                    int vReCheargeTo = Convert.ToInt32(dr["ReCharge_To"]);
                    int vEpxReqId = Convert.ToInt32(dr["EpxFuelReqMastId"]);
                    int vDocFlag = Convert.ToInt32(dr["UploadDocFlag"]);
                    int vEmpId = Convert.ToInt32(dr["EmpId"]);
                    string vEmpName = Convert.ToString(dr["EmpName"]);
                    
                    XmlElement Id = xmldoc.CreateElement("Id");
                    Id.InnerText = Convert.ToString(vId);
                    Details.AppendChild(Id);

                    XmlElement CtDate = xmldoc.CreateElement("Date");
                    CtDate.InnerText = vDate;
                    Details.AppendChild(CtDate);

                    XmlElement Description = xmldoc.CreateElement("Description");
                    Description.InnerText = vDesc;
                    Details.AppendChild(Description);

                    XmlElement Amount = xmldoc.CreateElement("Amount");
                    Amount.InnerText = Convert.ToString(vAmount);
                    Details.AppendChild(Amount);

                    XmlElement FileName = xmldoc.CreateElement("FileName");
                    FileName.InnerText = vFileName;
                    Details.AppendChild(FileName);


                    XmlElement Vat = xmldoc.CreateElement("Vat");
                    Vat.InnerText = Convert.ToString(vVat);
                    Details.AppendChild(Vat);

                    XmlElement Gross_amt = xmldoc.CreateElement("Gross_amt");
                    Gross_amt.InnerText = Convert.ToString(vGross);
                    Details.AppendChild(Gross_amt);

                    XmlElement Vat_Nil = xmldoc.CreateElement("Vat_Nil");
                    Vat_Nil.InnerText = Convert.ToString(vNil);
                    Details.AppendChild(Vat_Nil);

                    XmlElement CategoryId = xmldoc.CreateElement("CategoryId");
                    CategoryId.InnerText = Convert.ToString(vCat);
                    Details.AppendChild(CategoryId);

                    XmlElement Category = xmldoc.CreateElement("Category");
                    Category.InnerText = vCatName;
                    Details.AppendChild(Category);

                    XmlElement BranchName = xmldoc.CreateElement("BranchName");
                    BranchName.InnerText = vBranch;
                    Details.AppendChild(BranchName);

                    XmlElement ReCharge_To = xmldoc.CreateElement("ReCharge_To");
                    ReCharge_To.InnerText = Convert.ToString(vReCheargeTo);
                    Details.AppendChild(ReCharge_To);

                    XmlElement EpxFuelReqMastId = xmldoc.CreateElement("EpxFuelReqMastId");
                    EpxFuelReqMastId.InnerText = Convert.ToString(vEpxReqId);
                    Details.AppendChild(EpxFuelReqMastId);

                    XmlElement UploadDocFlag = xmldoc.CreateElement("UploadDocFlag");
                    UploadDocFlag.InnerText = Convert.ToString(vDocFlag);
                    Details.AppendChild(UploadDocFlag);

                    XmlElement EmpId = xmldoc.CreateElement("EmpId");
                    EmpId.InnerText = Convert.ToString(vEmpId);
                    Details.AppendChild(EmpId);

                    XmlElement EmpName = xmldoc.CreateElement("EmpName");
                    EmpName.InnerText = vEmpName;
                    Details.AppendChild(EmpName);
                 }
                // The file is written only after every row is converted, so a bad row leaves any
                // earlier file at vFilePath untouched.
                xmldoc.Save(vFilePath);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetCredCardCompInComData :" + ex.Message;
                return false;
            }
        
        }

        /// <summary>
        /// Hands the credit card JSON to ocCredit.setCreditCardJson, which returns the new record
        /// id, and reports the outcome as a JSON string rather than throwing. Success "1" carries
        /// the id, Success "2" means the request was already processed, and Success "0" carries
        /// ErrorLog.
        /// </summary>
        public string AddCreditCard(string pJson, int pEmpId, int pUserId, string vTempPath, string vFilePath, int vType, int vAppWebFlag = 0)
        {
            try
            {
                ClearErrors();

                // Only the empty string skips processing; a null pJson is not equal to "" and goes
                // on to setCreditCardJson.
                if (pJson != "")
                {
                    int ExpId = ocCredit.setCreditCardJson(pJson, pEmpId, pUserId, vTempPath, vFilePath, vType, vAppWebFlag);

                    // A result of 0 counts as an error only when ocCredit also sets its ErrorFlag;
                    // otherwise 0 falls through and is returned as Success "1" with data 0.
                    if (ExpId == 0)
                    {
                        if (ocCredit.ErrorFlag)
                        {
                            // Tags nest, so a failure logs as "AddCreditCard :-setCreditCardJson
                            // :-" followed by the helper's message.
                            throw new Exception("setCreditCardJson :-" + ocCredit.ErrorLog);
                        }
                    }

                    // -1 is the helper's signal for a duplicate request. It is answered with
                    // Success "2" and is not recorded in ErrorFlag.
                    if (ExpId == -1)
                    {
                        Dictionary<String, Object> dict1 = new Dictionary<String, Object>();
                        dict1.Add("Success", "2");
                        dict1.Add("data", "Credit card request has already been processed");
                        return giveJson(dict1);
                    }

                    Dictionary<String, Object> dict = new Dictionary<String, Object>();
                    dict.Add("Success", "1");
                    dict.Add("data", ExpId);
                    return giveJson(dict);
                }
                else
                {
                    // Empty input reports Success "1" with data 0, the same JSON as a zero id with
                    // no helper error, so callers cannot tell the two apart.
                    Dictionary<String, Object> dict = new Dictionary<String, Object>();
                    dict.Add("Success", "1");
                    dict.Add("data", 0);
                    return giveJson(dict);
                }
            }
            catch (Exception ex)
            {
                // The JSON data field holds the same tagged text that is stored in ErrorLog.
                cErrorFlag = true;
                cErrorLog = "AddCreditCard :-" + ex.Message;
                Dictionary<String, Object> dict = new Dictionary<String, Object>();
                dict.Add("Success", "0");
                dict.Add("data", ErrorLog);
                return giveJson(dict);
            }
        }

        /// <summary>
        /// Builds one XML file for the credit card screen: the employee's details, then a
        /// CreditCardData block with the mode, the employee's branches in Add mode, the credit card
        /// lines and the category masters. Returns false with ErrorLog set on failure.
        /// </summary>
        public bool GetEmpCreditCardDetails(string pFilePath, int vCreditCardId, int pUserId, string pMode, int vEmpId, int vStatus, int pExpId)
        {


            try
            {
                ClearErrors();



                XmlDocument xmldoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);
                DataTable dt;


                // Unlike the other lookups here, a null result throws at once with ocExpDB's
                // ErrorLog, whether or not its ErrorFlag is set.
                dt = ocExpDB.GetEmployeeDetails(vEmpId);
                if (dt == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                // Employees is the document root, and CreditCardData is appended inside it after
                // the Employee entries.
                XmlElement Employees = xmldoc.CreateElement("Employees");
                xmldoc.AppendChild(Employees);

                foreach (DataRow dr in dt.Rows)
                {
                    int vId = Convert.ToInt32(dr["EmpId"]);
                    String vEmpCode = Convert.ToString(dr["EmpCode"]);
                    String vEmpName = Convert.ToString(dr["EmpName"]);
                    int vBranchId = Convert.ToInt32(dr["BranchId"]);
                    String vBranchCode = Convert.ToString(dr["BranchCode"]);
                    String vBranchName = Convert.ToString(dr["BranchName"]);
                    int vJobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                    String vJobRoleName = Convert.ToString(dr["JobRoleName"]);

                    XmlNode Node = xmldoc.CreateElement("Employee");
                    Employees.AppendChild(Node);

                    XmlNode EmpId = xmldoc.CreateElement("EmpId");
                    // The EmpId element is filled from the vEmpId argument for every row.
                    EmpId.InnerText = Convert.ToString(vEmpId);
                    Node.AppendChild(EmpId);

                    XmlNode EmpCode = xmldoc.CreateElement("EmpCode");
                    EmpCode.InnerText = vEmpCode;
                    Node.AppendChild(EmpCode);

                    XmlNode EmpName = xmldoc.CreateElement("EmpName");
                    EmpName.InnerText = vEmpName;
                    Node.AppendChild(EmpName);

                    XmlNode BranchId = xmldoc.CreateElement("BranchId");
                    BranchId.InnerText = Convert.ToString(vBranchId);
                    Node.AppendChild(BranchId);

                    XmlNode BranchCode = xmldoc.CreateElement("BranchCode");
                    BranchCode.InnerText = vBranchCode;
                    Node.AppendChild(BranchCode);

                    XmlNode BranchName = xmldoc.CreateElement("BranchName");
                    BranchName.InnerText = vBranchName;
                    Node.AppendChild(BranchName);

                    XmlNode JobRoleId = xmldoc.CreateElement("JobRoleId");
                    JobRoleId.InnerText = Convert.ToString(vJobRoleId);
                    Node.AppendChild(JobRoleId);

                    XmlNode JobRoleName = xmldoc.CreateElement("JobRoleName");
                    JobRoleName.InnerText = vJobRoleName;
                    Node.AppendChild(JobRoleName);

                }

                // CreditCardData always starts with a Mode element copied from pMode.
                XmlElement CreditCardData = xmldoc.CreateElement("CreditCardData");
                Employees.AppendChild(CreditCardData);

                XmlElement Mode = xmldoc.CreateElement("Mode");
                Mode.InnerText = pMode;
                CreditCardData.AppendChild(Mode);

                DataTable dt1 = null;
                // A pExpId of 0 lists the lines for card vCreditCardId with status vStatus; any
                // other value loads the lines of that one expense through GetCreditCardData.
                if (pExpId == 0)
                {
                    dt1 = ocCCDBH.GetCredCardCompInComData(vCreditCardId, vStatus);
                    if (dt1 == null)
                    {
                        if (ocCCDBH.ErrorFlag)
                        {
                            throw new Exception(ocCCDBH.ErrorLog);
                        }
                    }
                }
                else
                {
                    dt1 = ocCCDBH.GetCreditCardData(pExpId);
                    if (dt1 == null)
                    {
                        if (ocCCDBH.ErrorFlag)
                        {
                            throw new Exception(ocCCDBH.ErrorLog);
                        }
                    }
                }

                // The branch list is fetched in every mode, even though only Add mode writes it.
                DataTable dtEmpBranch = ocExpDB.GetBranchByEmpId(vEmpId);
                if (dtEmpBranch == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // The comparison is exact and case-sensitive, so "add" writes no EmployeeBranch
                // block. An empty branch table also writes none.
                if (pMode == "Add")
                {
                    if (dtEmpBranch.Rows.Count > 0)
                    {
                        XmlElement EmployeeBranch = xmldoc.CreateElement("EmployeeBranch");
                        CreditCardData.AppendChild(EmployeeBranch);

                        foreach (DataRow dr in dtEmpBranch.Rows)
                        {
                            XmlElement Branch = xmldoc.CreateElement("Branch");
                            EmployeeBranch.AppendChild(Branch);

                            // Elements are named after the result columns, so a column rename
                            // changes the XML tags. A column name that is not a valid XML name
                            // makes CreateElement throw, which ends in the catch.
                            foreach (DataColumn dc in dtEmpBranch.Columns)
                            {
                                XmlElement ColumnName = xmldoc.CreateElement(dc.ToString());

                                // Empty values, including DBNull, become empty elements rather
                                // than being dropped, so every Branch has the same child set.
                                if (dr[dc].ToString() != "")
                                {
                                    ColumnName.InnerText = dr[dc].ToString();
                                }
                                Branch.AppendChild(ColumnName);
                            }
                        }
                    }
                }

                // GetExpMasters is called with 1, and the rows it returns become the Categories
                // list under Masters.
                DataTable dtCat = new DataTable();
                dtCat = ocExpDB.GetExpMasters(1);
                if (dtCat == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // dt1 is used directly here; a null result without a helper ErrorFlag is not
                // replaced by an empty table.
                if (dt1.Rows.Count > 0)
                {
                    XmlElement nodeCreditCards = xmldoc.CreateElement("CreditCards");
                    CreditCardData.AppendChild(nodeCreditCards);

                    foreach (DataRow dr in dt1.Rows)
                    {
                        XmlElement nodeCreditCard = xmldoc.CreateElement("CreditCard");
                        nodeCreditCards.AppendChild(nodeCreditCard);
                        // The line's own employee, read before its columns are walked: EmpId may
                        // come after FileName. A DBNull or non-numeric EmpId throws here.
                        int vEmpId1 = Convert.ToInt32(dr["EmpId"].ToString());

                        foreach (DataColumn dc in dt1.Columns)
                        {
                            XmlElement ColumnName = xmldoc.CreateElement(dc.ToString());

                            if (dr[dc].ToString() != "")
                            {
                                ColumnName.InnerText = dr[dc].ToString();
                            }
                            nodeCreditCard.AppendChild(ColumnName);

                            // Each FileName element is followed by a FileURL sibling, which is
                            // left empty when the file name is empty.
                            if (dc.ToString() == "FileName")
                            {
                                XmlElement ColumnNameFileUrl = xmldoc.CreateElement("FileURL");

                                if (dr[dc].ToString() != "")
                                {
                                    // The URL is the configured CreditCard base followed by
                                    // account, employee and file. For example, account 12,
                                    // employee 34 and file r.pdf give base + "12/34/r.pdf".
                                    string vFilePath = ocCommon.GetFilePath("CreditCard/");
                                    vFilePath = vFilePath + cAccountId.ToString() + "/" + vEmpId1.ToString() + "/" + dr[dc].ToString();

                                    ColumnNameFileUrl.InnerText = vFilePath;
                                }
                                nodeCreditCard.AppendChild(ColumnNameFileUrl);
                            }
                        }
                    }
                }

                // Masters is always written, even when there are no categories, so readers can
                // expect the element to exist.
                XmlElement Masters = xmldoc.CreateElement("Masters");
                CreditCardData.AppendChild(Masters);

                if (dtCat.Rows.Count > 0)
                {
                    XmlElement categories = xmldoc.CreateElement("Categories");
                    Masters.AppendChild(categories);

                    foreach (DataRow dr in dtCat.Rows)
                    {
                        XmlElement category = xmldoc.CreateElement("Category");
                        categories.AppendChild(category);

                        foreach (DataColumn dc in dtCat.Columns)
                        {
                            XmlElement mastersName = xmldoc.CreateElement(dc.ToString());

                            if (dr[dc].ToString() != "")
                            {
                                mastersName.InnerText = dr[dc].ToString();
                            }

                            category.AppendChild(mastersName);
                        }
                    }
                }



                // Saving last means a failure anywhere above leaves no new file at pFilePath.
                xmldoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // The log tag here reads "GetEmpExpenseDetails :-", so search logs for that text
                // when tracing this method.
                cErrorFlag = true;
                cErrorLog = "GetEmpExpenseDetails :-" + ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Returns the request type list as JSON: Success "1" with data holding one Id and Name
        /// pair per row, or Success "0" with the error text.
        /// </summary>
        public string GetRequestTypeMaster()
        {
            try
            {
                ClearErrors();

                DataTable dt = ocExpDB.GetRequestTypeMaster();
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // Each row becomes its own dictionary, so giveJson receives a list of objects
                // rather than the DataTable.
                List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> row;
                foreach (DataRow dr in dt.Rows)
                {
                    row = new Dictionary<string, object>();
                    int vId = Convert.ToInt32(dr["Id"]);
                    string vName = Convert.ToString(dr["Name"]);
                    row.Add("Id", vId);
                    row.Add("Name", vName);
                    rows.Add(row);
                }

                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("Success", "1");
                dict.Add("data", rows);
                return giveJson(dict);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetRequestTypeMaster :" + ex.Message;
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("Success", "0");
                dict.Add("data", ErrorLog);
                return giveJson(dict);
            }
        }

        /// <summary>
        /// Writes the same request type list as the JSON overload, but as an XML file with a
        /// RequestTypes root and one Request element holding Id and Name per row.
        /// </summary>
        public bool GetRequestTypeMaster(string pFilePath)
        {
            try
            {
                ClearErrors();

                DataTable dt = ocExpDB.GetRequestTypeMaster();
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                XmlDocument xmldoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);

                XmlElement Node = xmldoc.CreateElement("RequestTypes");
                xmldoc.AppendChild(Node);
                foreach (DataRow dr in dt.Rows)
                {
                    XmlElement Request = xmldoc.CreateElement("Request");
                    Node.AppendChild(Request);
                    int vId = Convert.ToInt32(dr["Id"]);
                    string vName = Convert.ToString(dr["Name"]);
                    XmlElement Id = xmldoc.CreateElement("Id");
                    Id.InnerText = Convert.ToString(vId);
                    Request.AppendChild(Id);
                    XmlElement Name = xmldoc.CreateElement("Name");
                    Name.InnerText = vName;
                    Request.AppendChild(Name);

                }
                // An empty table still saves a file that contains only the RequestTypes root.
                xmldoc.Save(pFilePath);


                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetRequestTypeMaster :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the approval grid XML for one request type and one status. Each listed request
        /// carries a per-user approval flag and a readable type name. The XML links the
        /// TeamRequest.xslt stylesheet. Returns false with ErrorLog set on failure.
        /// </summary>
        public bool GetExpFuelBpNoGridsByReqType(string pFilePath, int plimit, int ppageno, int pstatus, int vUserId, string vSearchString, string vMode, int vReqType)
        {
            try
            {
                ClearErrors();
                DataTable dt = new DataTable();

                // The helper receives the status first and the request type before the search
                // text, an order unlike this method's parameters.
                dt = ocExpDB.GetExpFuelBpNoReqByReqType(pstatus, plimit, ppageno, vUserId, vReqType, vSearchString,vMode);
                if (dt == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }
                // TotalRec is counted before the status filter, so it includes rows of every
                // status returned for the page.
                int vTotalRecords = dt.Rows.Count;

                DataRow[] drr = null;

                // Every branch builds the same filter, for example "STATUS = 2". A value with no
                // matching rows yields an empty array, not null.
                if (pstatus == 1)
                {
                    drr = dt.Select("STATUS = " + pstatus);
                }
                else if (pstatus == 0)
                {
                    drr = dt.Select("STATUS = " + pstatus);
                }
                else if (pstatus == 2)
                {
                    drr = dt.Select("STATUS = " + pstatus);
                }
                else
                {
                    drr = dt.Select("STATUS = " + pstatus);
                }


                // The old file is removed before the new one is built, so a later failure leaves
                // no file at pFilePath.
                if (File.Exists(pFilePath))
                {
                    File.Delete(pFilePath);
                }
                XmlDocument xmldoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmldoc.AppendChild(xmldecl);

                // The xml-stylesheet processing instruction comes before the root element, which
                // lets a consumer that honours it render the file through TeamRequest.xslt.
                XmlProcessingInstruction pi = null;
                String PItext = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmldoc.CreateProcessingInstruction("xml-stylesheet", PItext);
                xmldoc.AppendChild(pi);

                XmlElement Node = xmldoc.CreateElement("ExpenseFuels");
                xmldoc.AppendChild(Node);

                XmlElement TotalRec = xmldoc.CreateElement("TotalRec");
                TotalRec.InnerText = Convert.ToString(vTotalRecords);
                Node.AppendChild(TotalRec);

                XmlElement AccNode = xmldoc.CreateElement("AccountId");
                AccNode.InnerText = cAccountId.ToString();
                Node.AppendChild(AccNode);

                // Only statuses 0, 1, 2 and 4 get a GridStatus element; any other status writes
                // none.
                if (pstatus == 0)
                {
                    XmlElement GridStatus = xmldoc.CreateElement("GridStatus");
                    GridStatus.InnerText = "Pendding";
                    Node.AppendChild(GridStatus);

                }
                else if (pstatus == 1)
                {
                    XmlElement GridStatus = xmldoc.CreateElement("GridStatus");
                    GridStatus.InnerText = "Approved";
                    Node.AppendChild(GridStatus);
                }
                else if (pstatus == 2)
                {
                    XmlElement GridStatus = xmldoc.CreateElement("GridStatus");
                    GridStatus.InnerText = "Declined";
                    Node.AppendChild(GridStatus);
                }
                else if (pstatus == 4)
                {
                    XmlElement GridStatus = xmldoc.CreateElement("GridStatus");
                    GridStatus.InnerText = "Corrections";
                    Node.AppendChild(GridStatus);
                }


                // With no matching rows, the file holds only TotalRec, AccountId and possibly
                // GridStatus.
                if (drr.Length != 0)
                {
                    foreach (DataRow dr in drr)
                    {
                        XmlNode NodeExpenseFuel = xmldoc.CreateElement("ExpenseFuel");
                        Node.AppendChild(NodeExpenseFuel);
                        int vReqId = Convert.ToInt32(dr["ExpFuelReqId"]);
                        int vEmpId = Convert.ToInt32(dr["EmpId"]);
                        String vEmpCode = Convert.ToString(dr["EmpCode"]);
                        String vFirstName = Convert.ToString(dr["FirstName"]);
                        String vLastName = Convert.ToString(dr["LastName"]);
                        int vId = Convert.ToInt32(dr["ExpFuelId"]);
                        DateTime vDate = Convert.ToDateTime(dr["ExpFuelDate"]);
                        int vStatus = Convert.ToInt32(dr["STATUS"]);
                        double vAmt = Convert.ToDouble(dr["ExpFuelAmt"]);

                        int vJobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                        string vJobRoleName = Convert.ToString(dr["JobRoleName"]);

                        // The action status is queried once per row for this user. A result of -2
                        // counts as an error only when ocExpDB sets its ErrorFlag.
                        int approvalFlag = ocExpDB.GetActionStatus(vUserId, vReqId, vReqType);
                        if (approvalFlag == -2)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }

                        XmlNode ExpenseFuelRequestId = xmldoc.CreateElement("ExpReqId");
                        ExpenseFuelRequestId.InnerText = Convert.ToString(vReqId);
                        NodeExpenseFuel.AppendChild(ExpenseFuelRequestId);

                        XmlNode Flag = xmldoc.CreateElement("approval_flag");

                        // The flag is inverted for display: a status of 3 gives approval_flag "0",
                        // and every other value, including -2 without an error, gives "1".
                        if (approvalFlag == 3)
                        {
                            Flag.InnerText = "0";
                        }
                        else
                        {
                            Flag.InnerText = "1";
                        }
                        NodeExpenseFuel.AppendChild(Flag);

                        XmlNode EmpId = xmldoc.CreateElement("EmpId");
                        EmpId.InnerText = Convert.ToString(vEmpId);
                        NodeExpenseFuel.AppendChild(EmpId);

                        XmlNode EmpCode = xmldoc.CreateElement("EmpCode");
                        EmpCode.InnerText = vEmpCode;
                        NodeExpenseFuel.AppendChild(EmpCode);

                        XmlNode FirstName = xmldoc.CreateElement("FirstName");
                        FirstName.InnerText = vFirstName;
                        NodeExpenseFuel.AppendChild(FirstName);

                        XmlNode LastName = xmldoc.CreateElement("LastName");
                        LastName.InnerText = vLastName;
                        NodeExpenseFuel.AppendChild(LastName);

                        XmlNode ExPId = xmldoc.CreateElement("ExPId");
                        ExPId.InnerText = Convert.ToString(vId);
                        NodeExpenseFuel.AppendChild(ExPId);

                        XmlNode ExpDate = xmldoc.CreateElement("ExpDate");
                        // Dates are written day first, as in the other exports.
                        ExpDate.InnerText = vDate.ToString("dd-MM-yyyy");
                        NodeExpenseFuel.AppendChild(ExpDate);

                        XmlNode Status = xmldoc.CreateElement("Status");
                        Status.InnerText = vStatus.ToString();
                        NodeExpenseFuel.AppendChild(Status);

                        // The ReqType label comes from vReqType, not from the row, so every entry
                        // in one file has the same label. A value not listed below leaves the
                        // element empty.
                        string ReqType = "";

                        if (vReqType == (int)ExpFuelEnum.ReqType.Expense)
                        {
                            ReqType = "Expense";
                        }
                        else if (vReqType == (int)ExpFuelEnum.ReqType.Fuel)
                        {
                            ReqType = "Fuel";
                        }
                        else if (vReqType == (int)ExpFuelEnum.ReqType.PettyCash)
                        {
                            ReqType = "Petty Cash";
                        }
                        else if (vReqType == (int)ExpFuelEnum.ReqType.CarDetails)
                        {
                            ReqType = "Car Details";
                        }
                        else if (vReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                        {
                            ReqType = "BP Number";
                        }
                        else if (vReqType == (int)ExpFuelEnum.ReqType.CreditCard)
                        {
                            ReqType = "Credit Card";


                        }
                        XmlNode nodeReqType = xmldoc.CreateElement("ReqType");
                        nodeReqType.InnerText = ReqType;
                        NodeExpenseFuel.AppendChild(nodeReqType);

                        XmlNode totAmt = xmldoc.CreateElement("ExpFuelAmt");
                        // Amounts always carry two decimals, so 12.5 is written as "12.50".
                        totAmt.InnerText = vAmt.ToString("0.00");
                        NodeExpenseFuel.AppendChild(totAmt);

                        XmlNode jobRoleId = xmldoc.CreateElement("JobRoleId");
                        jobRoleId.InnerText = Convert.ToString(vJobRoleId);
                        NodeExpenseFuel.AppendChild(jobRoleId);

                        XmlNode jobRoleName = xmldoc.CreateElement("JobRoleName");
                        jobRoleName.InnerText = vJobRoleName;
                        NodeExpenseFuel.AppendChild(jobRoleName);



                    }
                }

                // The file is saved only after every row and action status lookup succeeds.
                xmldoc.Save(pFilePath);

                return true;

            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetExpFuelBpNoGridsByReqType :" + ex.Message;
                return false;
            }

        }

        #endregion

    }
}
