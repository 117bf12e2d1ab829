/*
 * Handles an employee's expenses for one account. It reads expense, category and fuel data through
 * EmployeeExpDBHelper and writes them, with a header from GenEmployeeXML and the user's tab
 * permissions, into an XML file. It also applies posted JSON: it stores fuel, invalidates existing
 * expenses when a check procedure finds rows, then stores each expense. Permissions pass from
 * EmployeeIDBHelper into five int fields that GetEmpTabAccessDetails fills and GetEmpExpenseXML
 * then reads. A failed helper call is rethrown with the helper's ErrorLog and prefixed again, for
 * example 'GetEmpExpenseXML :DB_GetEmpExpense :...'.
 */
using System;
using System.Data;
using System.Xml;
using Jayrock.Json;
using Jayrock.Json.Conversion;


namespace BeldeRix
{


    public class EmployeeExpence
    {

        private int cAccountId;
        private bool cErrorFlag;
        private string cErrorLog;
        private int cLocaleId;
        /// <summary>
        /// Permission values taken from the last row read by GetEmpTabAccessDetails. They stay 0
        /// until that method runs, and they keep their old values if a later call finds no rows.
        /// </summary>
        private int cAccess;
        private int cIsAdd;
        private int cIsEdit;
        private int cIsDelete;
        private int cIsView;

        /// <summary>
        /// Used only by StoreEmpExpCat and GetEmployeeExpense.
        /// </summary>
        private EmpExpDataHelper objEmpEx = null;

        /// <summary>
        /// Public, so callers can reach the same header builder; GetEmpExpenseXML takes its root
        /// element from it.
        /// </summary>
        public GenEmployeeXML ocGenXML = null;

        public int LocaleId
        {
            get { return cLocaleId; }
            set { cLocaleId = value; }
        }

        /// <summary>
        /// Called at the start of each public method, including the nested GetEmpTabAccessDetails
        /// and GetTabAccessDetails, which share these same fields.
        /// </summary>
        public void ClearErrors()
        {
            this.cErrorFlag = false;
            this.cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return this.cErrorFlag; }
            set { this.cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return this.cErrorLog; }
            set { this.cErrorLog = value; }
        }        

        private EmployeeIDBHelper ocEmpDataHelp = null;        

        private EmployeeExpDBHelper ocEExDB = null;        


        /// <summary>
        /// Every helper gets the same account id, so all database and XML work of one instance runs
        /// against one account.
        /// </summary>
        public EmployeeExpence(int AccountId)
        {
            cAccountId = AccountId;
            objEmpEx = new EmpExpDataHelper(AccountId);
            ocGenXML = new GenEmployeeXML(AccountId);
            ocEExDB = new EmployeeExpDBHelper(AccountId);
            ocEmpDataHelp = new EmployeeIDBHelper(AccountId);
        }

        /// <summary>
        /// Builds the XML and saves it. Under the root go ExpensesRoot (EmpId, NodFlag,
        /// TotalOverall, an Expenses list and one or more Fuel elements), then Access, IsAdd,
        /// IsEdit, IsDelete and IsView. Returns true only after the file is saved; any failed step
        /// stops the build before Save, so no file is written.
        /// </summary>
        public bool GetEmpExpenseXML(int vEmpId, string vxmlFilePath, string pTabMode, int pWidth, string pTabName, int pUserId)
        {
            try
            {
                ClearErrors();               
               
                XmlDocument dom = new XmlDocument();
                XmlDeclaration dec = dom.CreateXmlDeclaration("1.0", "utf-8", null);
                dom.AppendChild(dec);

                // dom is passed by ref so that the header builder creates its elements in this
                // document; the returned root is appended after the declaration.
                XmlElement root = ocGenXML.GetEmpHeaderElement(vEmpId, ref dom, pWidth, pTabMode);
                dom.AppendChild(root);

                XmlElement eleExpensesRoot = dom.CreateElement("ExpensesRoot");
                root.AppendChild(eleExpensesRoot);               

                XmlElement eleEmpId = dom.CreateElement("EmpId");
                eleEmpId.InnerText = vEmpId.ToString();
                eleExpensesRoot.AppendChild(eleEmpId);
                DataTable dtExpType = ocEExDB.GetEmpExpense(vEmpId);
                if (dtExpType == null)
                {
                    throw new Exception(ocEExDB.ErrorLog);
                }
                
                // Matches rows whose int ExpId equals 0. For example, rows with ExpId 0 and 5 give
                // one match, so NodFlag is 1 and TotalOverall takes that row's ExpAmt at column
                // index 3. Only the first match is used.
                DataRow[] drOther = dtExpType.Select("ExpId='0'");
                if (drOther.Length != 0)
                {
                    XmlElement eleOFlag = dom.CreateElement("NodFlag");
                    eleOFlag.InnerText = "1";
                    eleExpensesRoot.AppendChild(eleOFlag);

                    XmlElement eleTotalOverall = dom.CreateElement("TotalOverall");
                    eleTotalOverall.InnerText = Convert.ToString(drOther[0][3]);
                    eleExpensesRoot.AppendChild(eleTotalOverall);
                }
                else
                {
                    // With no ExpId 0 row, NodFlag is 2 and TotalOverall is 0.
                    XmlElement eleOFlag = dom.CreateElement("NodFlag");
                    eleOFlag.InnerText = "2";
                    eleExpensesRoot.AppendChild(eleOFlag);

                    XmlElement eleTotalOverall = dom.CreateElement("TotalOverall");
                    eleTotalOverall.InnerText = "0";
                    eleExpensesRoot.AppendChild(eleTotalOverall);
                }

                DataTable dtEmpExpDetails = ocEExDB.GetEmpExpDetails(vEmpId);
                if (dtEmpExpDetails == null)
                {
                    throw new Exception(ocEExDB.ErrorLog);
                }

                DataTable dtExpCatNoEmpId = ocEExDB.GetExpCatNoEmpId(vEmpId);
                if (dtExpCatNoEmpId == null)
                {
                    throw new Exception(ocEExDB.ErrorLog);
                }

                XmlElement eleExpenseLs = dom.CreateElement("Expenses");
                eleExpensesRoot.AppendChild(eleExpenseLs);
                // Categories that have stored amounts come first, in the order the procedure
                // returns them.
                foreach (DataRow dr in dtEmpExpDetails.Rows)
                {
                    XmlElement eleExpList = dom.CreateElement("Expense");
                    eleExpenseLs.AppendChild(eleExpList);

                    XmlElement eleExpId = dom.CreateElement("ExpId");
                    eleExpId.InnerText = Convert.ToString(dr["ExpId"]);
                    eleExpList.AppendChild(eleExpId);

                    XmlElement eleExpName = dom.CreateElement("ExpName");
                    eleExpName.InnerText = Convert.ToString(dr["ExpName"]);
                    eleExpList.AppendChild(eleExpName);

                    XmlElement eleExpAmt = dom.CreateElement("ExpAmt");
                    eleExpAmt.InnerText = Convert.ToString(dr["ExpAmt"]);
                    eleExpList.AppendChild(eleExpAmt);
                }
                // Categories from GetExpCatNoEmpId follow, each with ExpAmt set to 0.
                foreach (DataRow dr in dtExpCatNoEmpId.Rows)
                {
                    XmlElement eleExpList = dom.CreateElement("Expense");
                    eleExpenseLs.AppendChild(eleExpList);

                    XmlElement eleExpId = dom.CreateElement("ExpId");
                    eleExpId.InnerText = Convert.ToString(dr["ExpId"]);
                    eleExpList.AppendChild(eleExpId);

                    XmlElement eleExpName = dom.CreateElement("ExpName");
                    eleExpName.InnerText = Convert.ToString(dr["ExpName"]);
                    eleExpList.AppendChild(eleExpName);

                    XmlElement eleExpAmt = dom.CreateElement("ExpAmt");
                    eleExpAmt.InnerText = "0";
                    eleExpList.AppendChild(eleExpAmt);
                }

               
                DataTable dtFuel = ocEExDB.GetEmpFuel(vEmpId);
                if (dtFuel == null)
                {
                    throw new Exception(ocEExDB.ErrorLog);
                }
                // An empty fuel result still yields one Fuel element of 0; otherwise one Fuel
                // element is appended per row, so several rows give several Fuel elements.
                if (dtFuel.Rows.Count == 0)
                {
                    XmlElement eleFuel = dom.CreateElement("Fuel");
                    eleFuel.InnerText = "0";
                    eleExpensesRoot.AppendChild(eleFuel);
                }
                else
                {
                    foreach (DataRow dr in dtFuel.Rows)
                    {
                        XmlElement eleFuel = dom.CreateElement("Fuel");
                        eleFuel.InnerText = Convert.ToString(dr["FuelAmt"]);
                        eleExpensesRoot.AppendChild(eleFuel);
                    }
                }

                // Loads the five permission fields. On failure, cErrorFlag has been set by the
                // nested call; the generic message covers a false return without that flag.
                bool blnTabAccessLoaded = GetEmpTabAccessDetails(pTabName, pUserId);
                if (blnTabAccessLoaded == false)
                {
                    if (cErrorFlag)
                    {
                        throw new Exception(cErrorLog);
                    }
                    throw new Exception("Unknown Exception In GetEmpTabAccessDetails");
                }
                // Permission elements go directly under root, not under ExpensesRoot, and come
                // after the expense data.
                XmlElement eleAccess = dom.CreateElement("Access");
                eleAccess.InnerText = cAccess.ToString();
                root.AppendChild(eleAccess);
                XmlElement eleIsAdd = dom.CreateElement("IsAdd");
                eleIsAdd.InnerText = cIsAdd.ToString();
                root.AppendChild(eleIsAdd);
                XmlElement eleIsEdit = dom.CreateElement("IsEdit");
                eleIsEdit.InnerText = cIsEdit.ToString();
                root.AppendChild(eleIsEdit);
                XmlElement eleIsDelete = dom.CreateElement("IsDelete");
                eleIsDelete.InnerText = cIsDelete.ToString();
                root.AppendChild(eleIsDelete);
                XmlElement eleIsView = dom.CreateElement("IsView");
                eleIsView.InnerText = cIsView.ToString();
                root.AppendChild(eleIsView);

                // Writes to the given path and replaces any existing file; a write error reaches
                // the catch block like any other.
                dom.Save(vxmlFilePath);
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpExpenseXML :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Expects JSON shaped like
        /// {"ExpenseInfo":{"Fuel":..,"ExpFlag":..,"Expense":[{"Id":..,"Amt":..}]}}. Parse and
        /// conversion errors are caught, and the method returns false with the message in ErrorLog.
        /// </summary>
        public bool SetEmpExpenseFuelAddUpdate(string pJRLeaveJson, int pUserId,int pEmpId)
        {
            try
            {
                ClearErrors();
                JsonObject vclsJData = JsonConvert.Import<JsonObject>(pJRLeaveJson);
                // ExpenseInfo is turned back into text and parsed again as its own object.
                string cLsExpenseInfo = vclsJData["ExpenseInfo"].ToString();
                JsonObject vclsExpDetails = JsonConvert.Import<JsonObject>(cLsExpenseInfo);

                double cLsFuelAmt = Convert.ToDouble(vclsExpDetails["Fuel"]);
                // Fuel is stored before anything else, so it stays stored even if a later step
                // fails; this method opens no transaction.
                bool blsFuelStore = ocEExDB.StoreEmpFuel(pEmpId, cLsFuelAmt, pUserId);
                if (!blsFuelStore)
                {
                    throw new Exception(ocEExDB.ErrorLog);
                }

                string cLsExpFlag = vclsExpDetails["ExpFlag"].ToString();
                string cLsExpenseArr = vclsExpDetails["Expense"].ToString();
                JsonArray vclsEmpExpenseArr = JsonConvert.Import<JsonArray>(cLsExpenseArr);
                
                // ExpFlag "1" selects the WOZero check, any other value the WithZero check. In
                // both branches a true result runs UpdateEmpExpInValid. A false result with
                // ErrorFlag set aborts; a plain false skips the update.
                if (cLsExpFlag == "1")
                {
                    bool blnExpChk = ocEExDB.CheckEmpExpWOZero(pEmpId);
                    if (!blnExpChk)
                    {
                        if (ocEExDB.ErrorFlag)
                        {
                            throw new Exception(ocEExDB.ErrorLog);
                        }
                    }
                    else
                    {
                        bool blUpdateExpInValid = ocEExDB.UpdateEmpExpInValid(pEmpId,pUserId);
                        if (!blUpdateExpInValid)
                        {
                            throw new Exception(ocEExDB.ErrorLog);
                        }
                    }
                }
                else
                {
                    bool blnExpChk = ocEExDB.CheckEmpExpWithZero(pEmpId);
                    if (!blnExpChk)
                    {
                        if (ocEExDB.ErrorFlag)
                        {
                            throw new Exception(ocEExDB.ErrorLog);
                        }
                    }
                    else
                    {
                        bool blUpdateExpInValid = ocEExDB.UpdateEmpExpInValid(pEmpId,pUserId);
                        if (!blUpdateExpInValid)
                        {
                            throw new Exception(ocEExDB.ErrorLog);
                        }
                    }
                }
                // Each item is stored through StoreEmpExpense; for example, {"Id":3,"Amt":100}
                // stores 100 for category 3. The first failure stops the loop, so later items are
                // not stored. An empty array stores nothing and the method still returns true.
                foreach (JsonObject vobjInfo in vclsEmpExpenseArr)
                {
                    int cLsExpId = Convert.ToInt32(vobjInfo["Id"]);
                    double cLsExpAmt = Convert.ToDouble(vobjInfo["Amt"]);
                    bool blnExpStore = ocEExDB.StoreEmpExpense(pEmpId, cLsExpId, cLsExpAmt,pUserId);
                    if (!blnExpStore)
                    {
                        throw new Exception(ocEExDB.ErrorLog);
                    }
                    
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "SetEmpExpenseFuelAddUpdate :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Copies the permission values into the five fields. The last row wins; zero rows leave
        /// the fields unchanged and the method still returns true.
        /// </summary>
        public bool GetEmpTabAccessDetails(string pTab, int pUserId)
        {
            try
            {
                ClearErrors();
                DataTable dtTabAccess = GetTabAccessDetails(pTab, pUserId);
                if (dtTabAccess == null)
                {
                    // cErrorLog was set by GetTabAccessDetails, so the rethrown exception carries
                    // its prefixed message.
                    throw new Exception(cErrorLog);
                }
                foreach (DataRow dr in dtTabAccess.Rows)
                {
                    cAccess = Convert.ToInt32(dr["Access"].ToString());
                    cIsAdd = Convert.ToInt32(dr["IsAdd"].ToString());
                    cIsEdit = Convert.ToInt32(dr["IsEdit"].ToString());
                    cIsDelete = Convert.ToInt32(dr["IsDelete"].ToString());
                    cIsView = Convert.ToInt32(dr["IsView"].ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpTabAccessDetails# " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns null on any failure: the catch returns dtTabAccess, which is only non-null after
        /// the helper returns a table, and after that point nothing throws.
        /// </summary>
        public DataTable GetTabAccessDetails(string pTab, int pUserId)
        {
            DataTable dtTabAccess = null;
            try
            {
                ClearErrors();
                dtTabAccess = ocEmpDataHelp.GetTabAccessDetails(pTab, pUserId);
                if (dtTabAccess == null)
                {
                    // The helper's ErrorFlag separates a logged failure from a null result that
                    // has no message.
                    if (ocEmpDataHelp.ErrorFlag)
                    {
                        throw new Exception(ocEmpDataHelp.ErrorLog);
                    }
                    throw new Exception("Unknown Exception in Db_GetTabAccessDetails");
                }
                return dtTabAccess;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetTabAccessDetails# " + ex.Message;
                return dtTabAccess;
            }
        }

        /// <summary>
        /// Passes only the date part of each bound, so a time such as 15:30 becomes midnight of the
        /// same day before it reaches the helper.
        /// </summary>
        public bool StoreEmpExpCat(int vEmpId, int vExpCatId, double vExpRate, DateTime vFromDate, DateTime vToDate,int vCreatedBy)
        {
            try
            {
                ClearErrors();
                bool blnExpCatStored = objEmpEx.StoreEmpExpCat(vEmpId, vExpCatId, vExpRate, vFromDate.Date, vToDate.Date,vCreatedBy);
                if (!blnExpCatStored)
                {
                    throw new Exception(objEmpEx.ErrorLog);
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreEmpExpCat :" + ex.Message;
                return false;
            }
        }       
       
        /// <summary>
        /// Passes the helper's table through, turning a null from the helper into this object's
        /// error state and a null return.
        /// </summary>
        public DataTable GetEmployeeExpense(int vEmpId)
        {           
            
            try
            {
                ClearErrors();
                DataTable dtEmpExp = objEmpEx.GetEmployeeExpense(vEmpId);
                if (dtEmpExp == null)
                {
                    throw new Exception(objEmpEx.ErrorLog);
                }
                return dtEmpExp;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmployeeExpense :" + ex.Message;
                return null;
            }
        }
     
    }
}
