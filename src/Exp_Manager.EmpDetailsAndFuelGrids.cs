/*
 * Builds XML documents from tables returned by ocExpDB and saves each one to the file path the
 * caller passes. There is one document for an employee's expense, one for an employee's fuel
 * claim, and one for a filtered grid of fuel requests. Each method clears errors, runs its
 * queries, builds an XmlDocument in memory and calls Save as its last step, so a failure before
 * that point writes no new file. Most sections copy a DataTable generically: one element per row,
 * holding one child element per column and named after that column. Any exception is caught,
 * recorded in cErrorFlag and cErrorLog with the method name as a prefix, and reported as a false
 * return.
 */
using Common;
using CommonXMLS;
using System;
using System.Xml;
using System.Linq;
using System.Data;
using System.IO;

namespace BeldeRix
{
    public partial class Exp_Manager
    {
        /*----------------Function for getting the expense details -------------------*/

        public bool GetEmpExpenseDetails(string pFilePath, int pExpId, int pUserId, string pMode,int vEmpId)
        {
            // Builds one document for the expense. An Employees root holds the Employee elements
            // and an ExpenseData section. That section holds the mode, the branches (Add mode
            // only), the expense header rows, the item rows with their file URLs, and the master
            // lists. Returns true only after Save has written pFilePath.
            try
            {
                ClearErrors();
                // The declaration is appended before any element so that it is the document's
                // first node. XmlDocument.Save takes its output encoding from this declaration,
                // here utf-8.
                XmlDocument vDomDoc = new XmlDocument();
                System.Xml.XmlDeclaration vXmlDeclaration;
                vXmlDeclaration = vDomDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                vDomDoc.AppendChild(vXmlDeclaration);

                // A null employee table throws whether or not ocExpDB.ErrorFlag is set, unlike
                // most later lookups. The catch turns it into a false return whose log carries
                // ocExpDB.ErrorLog.
                System.Data.DataTable dtEmpDetails = ocExpDB.GetEmployeeDetails(vEmpId);
                if (dtEmpDetails == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                // Employees is the only document element. An XmlDocument accepts just one root
                // element, so ExpenseData and everything after it are appended beneath this node
                // rather than to vDomDoc.
                XmlElement oElemEmployees = vDomDoc.CreateElement("Employees");
                vDomDoc.AppendChild(oElemEmployees);
             
                // Each returned row becomes one Employee element. With zero rows Employees stays
                // empty and the method still goes on to write ExpenseData.
                foreach (DataRow dr in dtEmpDetails.Rows)
                {
                    // Convert.ToInt32 throws on DBNull, so a row missing EmpId, BranchId or
                    // JobRoleId aborts the whole method into the catch. The string columns accept
                    // DBNull and become empty text.
                    int nEmpId = Convert.ToInt32(dr["EmpId"]);
                    string sEmpCode = Convert.ToString(dr["EmpCode"]);
                    string sEmpName = Convert.ToString(dr["EmpName"]);
                    int nBranchId = Convert.ToInt32(dr["BranchId"]);
                    string sBranchCode = Convert.ToString(dr["BranchCode"]);
                    string sBranchName = Convert.ToString(dr["BranchName"]);
                    int nJobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                    string sJobRoleName = Convert.ToString(dr["JobRoleName"]);

                    XmlNode Employee = vDomDoc.CreateElement("Employee");
                    oElemEmployees.AppendChild(Employee);

                    XmlNode selEmpId = vDomDoc.CreateElement("EmpId");
                    // The EmpId text comes from the vEmpId argument, not from the row's EmpId
                    // column read above.
                    selEmpId.InnerText = Convert.ToString(vEmpId);
                    Employee.AppendChild(selEmpId);

                    XmlNode selEmpCode = vDomDoc.CreateElement("EmpCode");
                    selEmpCode.InnerText = sEmpCode;
                    Employee.AppendChild(selEmpCode);

                    XmlNode selEmpName = vDomDoc.CreateElement("EmpName");
                    selEmpName.InnerText = sEmpName;
                    Employee.AppendChild(selEmpName);

                    XmlNode selBranchId = vDomDoc.CreateElement("BranchId");
                    selBranchId.InnerText = Convert.ToString(nBranchId);
                    Employee.AppendChild(selBranchId);

                    XmlNode selBranchCode = vDomDoc.CreateElement("BranchCode");
                    selBranchCode.InnerText = sBranchCode;
                    Employee.AppendChild(selBranchCode);

                    XmlNode selBranchName = vDomDoc.CreateElement("BranchName");
                    selBranchName.InnerText = sBranchName;
                    Employee.AppendChild(selBranchName);

                    XmlNode selJobRoleId = vDomDoc.CreateElement("JobRoleId");
                    selJobRoleId.InnerText = Convert.ToString(nJobRoleId);
                    Employee.AppendChild(selJobRoleId);

                    XmlNode selJobRoleName = vDomDoc.CreateElement("JobRoleName");
                    selJobRoleName.InnerText = sJobRoleName;
                    Employee.AppendChild(selJobRoleName);

                }

                // ExpenseData is the second kind of child under Employees and follows all Employee
                // elements. Every expense-specific section below hangs from it.
                XmlElement ExpenseData = vDomDoc.CreateElement("ExpenseData");
                oElemEmployees.AppendChild(ExpenseData);     
             
                    // Mode is the first child of ExpenseData and carries pMode exactly as passed.
                    XmlElement vMode = vDomDoc.CreateElement("Mode");
                    vMode.InnerText = pMode ;
                    ExpenseData.AppendChild(vMode);       

                // This lookup and the ones after it throw only when ocExpDB.ErrorFlag is set. All
                // queries run before any of their rows are turned into XML.
                System.Data.DataTable dtExpenses = ocExpDB.GetExpDetails(pExpId);
                if (dtExpenses == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtBranch = ocExpDB.GetBranchByEmpId(vEmpId);
                if (dtBranch == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // The comparison is exact and case-sensitive, so only the string "Add" emits
                // EmployeeBranch. "add" or any other mode skips the branch list.
                if (pMode == "Add")
                {
                    if (dtBranch.Rows.Count > 0)
                    {                        
                        XmlElement EmployeeBranch = vDomDoc.CreateElement("EmployeeBranch");
                        ExpenseData.AppendChild(EmployeeBranch);

                        // This is the generic copy: each row becomes a Branch element and each
                        // column a child named after it. For example, a row with a column Code
                        // holding 3 and a column Name holding DBNull gives
                        // <Branch><Code>3</Code><Name /></Branch>.
                        foreach (DataRow dr in dtBranch.Rows)
                        {
                            XmlElement Branch = vDomDoc.CreateElement("Branch");
                            EmployeeBranch.AppendChild(Branch);

                            foreach (DataColumn dc in dtBranch.Columns)
                            {
                                // CreateElement throws XmlException when a column name is not a
                                // valid XML name, for instance one containing a space. That fails
                                // the whole method, not just this row.
                                XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                                // DBNull.ToString() returns an empty string, so database nulls and
                                // empty strings both leave the element empty. The element is still
                                // appended, so every row keeps one child per column.
                                if (dr[dc].ToString() != "")
                                {
                                    vEXmlEle.InnerText = dr[dc].ToString();
                                }
                                Branch.AppendChild(vEXmlEle);
                            }
                        }
                    }
                }

                // Master list 1 supplies the expense categories. The fuel method below asks
                // GetExpMasters for lists 2 and 3.
                System.Data.DataTable dtExpMaster = new System.Data.DataTable();
                dtExpMaster = ocExpDB.GetExpMasters(1);
                if (dtExpMaster == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtPayMethod = ocExpDB.GetPaymentMethod();
                if (dtPayMethod == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtExpItem = null;
                dtExpItem = ocExpDB.GetExpItemDetails(pExpId);
                if (dtExpItem == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }


                // Expenses, and the ExpItems block nested in this branch, are written only when
                // the expense lookup returned at least one row. Item rows are never emitted
                // without a header row.
                if (dtExpenses.Rows.Count > 0)
                {
                    XmlElement Expenses = vDomDoc.CreateElement("Expenses");
                    ExpenseData.AppendChild(Expenses);

                    foreach (DataRow dr in dtExpenses.Rows)
                    {
                        XmlElement Expense = vDomDoc.CreateElement("Expense");
                        Expenses.AppendChild(Expense);

                        foreach (DataColumn dc in dtExpenses.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            Expense.AppendChild(vEXmlEle);
                        }
                    }
                    // ExpItems is appended to ExpenseData, so it is a sibling of Expenses and is
                    // not nested inside any single Expense element.
                    if (dtExpItem.Rows.Count > 0)
                    {
                        XmlElement ExpItems = vDomDoc.CreateElement("ExpItems");
                        ExpenseData.AppendChild(ExpItems);

                        foreach (DataRow dr in dtExpItem.Rows)
                        {
                            XmlElement ExpItem = vDomDoc.CreateElement("ExpItem");
                            ExpItems.AppendChild(ExpItem);

                            foreach (DataColumn dc in dtExpItem.Columns)
                            {
                                XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                                if (dr[dc].ToString() != "")
                                {
                                    vEXmlEle.InnerText = dr[dc].ToString();
                                }
                                ExpItem.AppendChild(vEXmlEle);

                                // FileURL is appended immediately after the FileName element
                                // inside the same ExpItem, so the table's column order decides
                                // where it lands.
                                if (dc.ToString() == "FileName")
                                {
                                    XmlElement FileURL = vDomDoc.CreateElement("FileURL");
                                    if (dr[dc].ToString() != "")
                                    {
                                        // The URL is the expense folder path, then the account id,
                                        // "/", the employee id, "/" and the file name. For
                                        // example, account 7, employee 42 and file r.pdf give the
                                        // folder path followed by 7/42/r.pdf. An empty FileName
                                        // still yields an empty FileURL element.
                                        String folderpath = ocCommon.GetFilePath("Expense/");
                                        folderpath = folderpath + cAccountId.ToString() +
                                        "/" + vEmpId.ToString() + "/" + dr[dc].ToString();
                                        FileURL.InnerText = folderpath;
                                    }
                                    ExpItem.AppendChild(FileURL);
                                }

                            }
                        }
                    }
                }

                // Masters is created unconditionally, so it appears even when both the category
                // and payment-method tables are empty.
                XmlElement Masters = vDomDoc.CreateElement("Masters");
                ExpenseData.AppendChild(Masters);

                if (dtExpMaster.Rows.Count > 0)
                {
                    XmlElement Categories = vDomDoc.CreateElement("Categories");
                    Masters.AppendChild(Categories);

                    foreach (DataRow dr in dtExpMaster.Rows)
                    {
                        XmlElement Category = vDomDoc.CreateElement("Category");
                        Categories.AppendChild(Category);

                        foreach (DataColumn dc in dtExpMaster.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            Category.AppendChild(vEXmlEle);
                        }
                    }
                }

                if (dtPayMethod.Rows.Count > 0)
                {
                    // The container and each row element are both named PayMtds, so each payment
                    // method appears as a PayMtds element nested inside the PayMtds container.
                    XmlElement PayMtds = vDomDoc.CreateElement("PayMtds");
                    Masters.AppendChild(PayMtds);

                    foreach (DataRow dr in dtPayMethod.Rows)
                    {
                        XmlElement PayMtd = vDomDoc.CreateElement("PayMtds");
                        PayMtds.AppendChild(PayMtd);

                        foreach (DataColumn dc in dtPayMethod.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            PayMtd.AppendChild(vEXmlEle);
                        }
                    }
                }
                // Save creates or overwrites pFilePath. It is reached only when every query and
                // conversion above succeeded.
                vDomDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // Database errors rethrown above, conversion failures and XML name errors all land
                // here. The message is prefixed with the method name, false is returned, and this
                // call saves no file.
                cErrorFlag = true;
                cErrorLog = "GetEmpExpenseDetails :-" + ex.Message;
                return false;
            }
        }

        /*------------------Function to get the Fuel Details to be sent to the XSLT-----------------*/
        public bool GetEmpFuelDetails(string pFilePath, int pFuelId,
            int pUserId, int pEmpId, string pMode)
        {
            // Builds the fuel document: an Employees root, then a FualData section. That section
            // holds the employee's cars, the fuel header rows, one Details element per fuel detail
            // row carrying its own CarDetail, and the master lists (rates, categories, vehicle
            // types, payment methods). pFuelId keys both the header lookup and the detail lookup.
            // The document is saved to pFilePath only after everything else is built.
            try
            {
                ClearErrors();
                XmlDocument vDomDoc = new XmlDocument();
                System.Xml.XmlDeclaration vXmlDeclaration;
                vXmlDeclaration = vDomDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                vDomDoc.AppendChild(vXmlDeclaration);

                // As in the expense method, a null employee table throws without consulting
                // ocExpDB.ErrorFlag.
                System.Data.DataTable dtEmpDetails = ocExpDB.GetEmployeeDetails(pEmpId);
                if (dtEmpDetails == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                XmlElement oElemEmployees = vDomDoc.CreateElement("Employees");
                vDomDoc.AppendChild(oElemEmployees);

                // Collecting employee 
                foreach (DataRow dr in dtEmpDetails.Rows)
                {
                    // Integer columns go through Convert.ToInt32, so a DBNull id aborts the
                    // method. String columns turn DBNull into empty text.
                    int nEmpId = Convert.ToInt32(dr["EmpId"]);
                    string sEmpCode = Convert.ToString(dr["EmpCode"]);
                    string sEmpName = Convert.ToString(dr["EmpName"]);
                    int nBranchId = Convert.ToInt32(dr["BranchId"]);
                    string sBranchCode = Convert.ToString(dr["BranchCode"]);
                    string sBranchName = Convert.ToString(dr["BranchName"]);
                    int nJobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                    string sJobRoleName = Convert.ToString(dr["JobRoleName"]);

                    XmlNode Employee = vDomDoc.CreateElement("Employee");
                    oElemEmployees.AppendChild(Employee);

                    XmlNode selEGmpId = vDomDoc.CreateElement("EmpId");
                    // The EmpId text is taken from pEmpId, not from the row.
                    selEGmpId.InnerText = Convert.ToString(pEmpId);
                    Employee.AppendChild(selEGmpId);

                    XmlNode selEmpCode = vDomDoc.CreateElement("EmpCode");
                    selEmpCode.InnerText = sEmpCode;
                    Employee.AppendChild(selEmpCode);

                    XmlNode selEmpName = vDomDoc.CreateElement("EmpName");
                    selEmpName.InnerText = sEmpName;
                    Employee.AppendChild(selEmpName);

                    XmlNode selBranchId = vDomDoc.CreateElement("BranchId");
                    selBranchId.InnerText = Convert.ToString(nBranchId);
                    Employee.AppendChild(selBranchId);

                    XmlNode selBranchCode = vDomDoc.CreateElement("BranchCode");
                    selBranchCode.InnerText = sBranchCode;
                    Employee.AppendChild(selBranchCode);

                    XmlNode selBranchName = vDomDoc.CreateElement("BranchName");
                    selBranchName.InnerText = sBranchName;
                    Employee.AppendChild(selBranchName);

                    XmlNode selJobRoleId = vDomDoc.CreateElement("JobRoleId");
                    selJobRoleId.InnerText = Convert.ToString(nJobRoleId);
                    Employee.AppendChild(selJobRoleId);

                    XmlNode selJobRoleName = vDomDoc.CreateElement("JobRoleName");
                    selJobRoleName.InnerText = sJobRoleName;
                    Employee.AppendChild(selJobRoleName);

                }

                // In the saved XML this section is named FualData, while the C# variable is
                // FuelData. Every fuel section below is appended to it.
                XmlElement FuelData = vDomDoc.CreateElement("FualData");
                oElemEmployees.AppendChild(FuelData);

                // The header rows come from the same GetExpDetails lookup the expense method uses,
                // keyed here by pFuelId.
                System.Data.DataTable dtFuels = ocExpDB.GetExpDetails(pFuelId);
                if (dtFuels == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtFuelDetails = ocExpDB.GetFuelDetails(pFuelId);
                if (dtFuelDetails == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtFuelMaster = new System.Data.DataTable();
                // Master list 2 supplies fuel categories and list 3 supplies vehicle types. Both
                // are written under Masters near the end.
                dtFuelMaster = ocExpDB.GetExpMasters(2);
                if (dtFuelMaster == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtVehType = ocExpDB.GetExpMasters(3);
                if (dtVehType == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                System.Data.DataTable dtPayMethod = ocExpDB.GetPaymentMethod();
                if (dtPayMethod == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                /*--------------- Collecting the Setting details ---------------------*/
                DataTable dtFuelRatesSettings = ocExpDB.GetExpSettings();
                // The settings and car-list lookups throw on null regardless of ErrorFlag, the
                // same as the employee lookup.
                if (dtFuelRatesSettings == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                System.Data.DataTable dtCarDetails = ocExpDB.GetCarDetailByEmpId(pEmpId);
                if (dtCarDetails == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }

                // CarDetails lists every car returned for the employee, once, at section level. It
                // is omitted when the employee has no cars.
                if (dtCarDetails.Rows.Count > 0)
                {
                    XmlElement vCarDetails = vDomDoc.CreateElement("CarDetails");
                    FuelData.AppendChild(vCarDetails);
                    foreach (DataRow dr in dtCarDetails.Rows)
                    {
                        // A DBNull in CarId, FuelId or EngId makes Convert.ToInt32 throw and fails
                        // the whole document.
                        int nCarId = Convert.ToInt32(dr["CarId"]);
                        string sCarReg = Convert.ToString(dr["CarReg"]);
                        string sMakeModel = Convert.ToString(dr["MakeModel"]);
                        int nFuelId = Convert.ToInt32(dr["FuelId"]);
                        string sFuelType = Convert.ToString(dr["FuelType"]);
                        int nEngId = Convert.ToInt32(dr["EngId"]);
                        string sEngineSize = Convert.ToString(dr["EngineSize"]);

                        XmlNode aCarDetail = vDomDoc.CreateElement("CarDetail");
                        vCarDetails.AppendChild(aCarDetail);

                        XmlNode selCarId = vDomDoc.CreateElement("CarId");
                        selCarId.InnerText = Convert.ToString(nCarId);
                        aCarDetail.AppendChild(selCarId);

                        XmlNode selCarReg = vDomDoc.CreateElement("CarReg");
                        selCarReg.InnerText = sCarReg;
                        aCarDetail.AppendChild(selCarReg);

                        XmlNode selMakeModel = vDomDoc.CreateElement("MakeModel");
                        selMakeModel.InnerText = sMakeModel;
                        aCarDetail.AppendChild(selMakeModel);

                        // At this level the ids are written as Fuel_Id and Engine_Id. The
                        // per-detail CarDetail below writes the same values as FuelId and
                        // EngineId, so anything reading the file must expect both shapes.
                        XmlElement selFuelId = vDomDoc.CreateElement("Fuel_Id");
                        selFuelId.InnerText = Convert.ToString(nFuelId);
                        aCarDetail.AppendChild(selFuelId);

                        XmlNode selFuelType = vDomDoc.CreateElement("FuelType");
                        selFuelType.InnerText = sFuelType;
                        aCarDetail.AppendChild(selFuelType);

                        XmlElement selengId = vDomDoc.CreateElement("Engine_Id");
                        selengId.InnerText = Convert.ToString(nEngId);
                        aCarDetail.AppendChild(selengId);

                        XmlNode selEngineSize = vDomDoc.CreateElement("EngineSize");
                        selEngineSize.InnerText = sEngineSize;
                        aCarDetail.AppendChild(selEngineSize);

                        /*------------ Created date of the car detail ----------------------*/

                        XmlNode CreatedOn = vDomDoc.CreateElement("CreatedOn");
                        // In a custom format string "/" stands for the current culture's date
                        // separator, so the day/month/year text may use another separator under a
                        // different culture. A DBNull CreatedOn makes Convert.ToDateTime throw.
                        CreatedOn.InnerText = Convert.ToDateTime(dr["CreatedOn"]).ToString("dd/MM/yyyy");
                        aCarDetail.AppendChild(CreatedOn);

                    }
                }

                /*------------------------ Iterate throug the Fuel values--------------------------------*/

                if (dtFuels.Rows.Count > 0)
                {
                    // The FuelsDetails block is nested in this branch, so detail rows are written
                    // only when at least one header row exists.
                    XmlElement Fuels = vDomDoc.CreateElement("Fuels");
                    FuelData.AppendChild(Fuels);

                    foreach (DataRow dr in dtFuels.Rows)
                    {
                        XmlElement Fuel = vDomDoc.CreateElement("Fuel");
                        Fuels.AppendChild(Fuel);

                        foreach (DataColumn dc in dtFuels.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            Fuel.AppendChild(vEXmlEle);
                        }
                    }
                    /*--------------------- Iterate the Fuel Details-----------------------------------------------------*/
                    if (dtFuelDetails.Rows.Count > 0)
                    {
                        XmlElement FuelDetails = vDomDoc.CreateElement("FuelsDetails");
                        FuelData.AppendChild(FuelDetails);

                        // nCarId is reassigned from each detail row before that row's car lookup,
                        // so the initial -1 is never passed to GetCarDetail.
                        int nCarId = -1;
                        foreach (DataRow dr in dtFuelDetails.Rows)
                        {

                            XmlElement Details = vDomDoc.CreateElement("Details");
                            FuelDetails.AppendChild(Details);
                            // CarId is read before the column loop. A DBNull there aborts before
                            // any of the row's columns are written.
                            nCarId = Convert.ToInt32(dr["CarId"]);

                            foreach (DataColumn dc in dtFuelDetails.Columns)
                            {
                                XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                                if (dr[dc].ToString() != "")
                                {
                                    vEXmlEle.InnerText = dr[dc].ToString();
                                }
                                Details.AppendChild(vEXmlEle);

                                /*-------------- File Name detail -------------------*/
                                if (dc.ToString() == "DocName")
                                {
                                    // This works like the expense FileURL but uses the fuel folder
                                    // and the DocName column. For example, account 7, employee 42
                                    // and document f.jpg give the fuel folder path followed by
                                    // 7/42/f.jpg. An empty DocName still yields an empty FileURL.
                                    XmlElement vFileUrl = vDomDoc.CreateElement("FileURL");
                                    if (dr[dc].ToString() != "")
                                    {
                                        String folderpath = ocCommon.GetFilePath("Fuel/");
                                        folderpath = folderpath + cAccountId.ToString() +
                                        "/" + pEmpId.ToString() + "/" + dr[dc].ToString();
                                        vFileUrl.InnerText = folderpath;
                                    }
                                    Details.AppendChild(vFileUrl);
                                }

                            }


                            // One GetCarDetail call is made per detail row, so N detail rows mean
                            // N extra lookups. Every car row returned is nested inside that row's
                            // Details element, after its column elements.
                            System.Data.DataTable dtCarDetail = ocExpDB.GetCarDetail(pEmpId, nCarId);
                            if (dtCarDetail == null)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }

                            if (dtCarDetail.Rows.Count > 0)
                            {

                                foreach (DataRow dr1 in dtCarDetail.Rows)
                                {
                                    // This copy of the car uses the element names FuelId and
                                    // EngineId and carries no CreatedOn, unlike the section-level
                                    // CarDetail above.
                                    XmlNode aCarDetail = vDomDoc.CreateElement("CarDetail");
                                    Details.AppendChild(aCarDetail);

                                    XmlNode eCarId = vDomDoc.CreateElement("CarId");
                                    eCarId.InnerText = Convert.ToString(dr1["CarId"]);
                                    aCarDetail.AppendChild(eCarId);

                                    XmlNode eCarReg = vDomDoc.CreateElement("CarReg");
                                    eCarReg.InnerText = Convert.ToString(dr1["CarReg"]);
                                    aCarDetail.AppendChild(eCarReg);


                                    XmlNode eMakeModel = vDomDoc.CreateElement("MakeModel");
                                    eMakeModel.InnerText = Convert.ToString(dr1["MakeModel"]);
                                    aCarDetail.AppendChild(eMakeModel);

                                    XmlNode FuelType = vDomDoc.CreateElement("FuelType");
                                    FuelType.InnerText = Convert.ToString(dr1["FuelType"]);
                                    aCarDetail.AppendChild(FuelType);

                                    XmlNode FuelId = vDomDoc.CreateElement("FuelId");
                                    FuelId.InnerText = Convert.ToString(dr1["FuelId"]);
                                    aCarDetail.AppendChild(FuelId);

                                    XmlNode uEngId = vDomDoc.CreateElement("EngineId");
                                    uEngId.InnerText = Convert.ToString(dr1["EngId"]);
                                    aCarDetail.AppendChild(uEngId);

                                    XmlNode EngineSize = vDomDoc.CreateElement("EngineSize");
                                    EngineSize.InnerText = Convert.ToString(dr1["EngineSize"]);
                                    aCarDetail.AppendChild(EngineSize);

                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no header rows an empty Fuels element is still added. Fuels is
                    // therefore always present under FualData, unlike CarDetails and FuelsDetails.
                    XmlElement Fuels = vDomDoc.CreateElement("Fuels");
                    FuelData.AppendChild(Fuels);
                }

                // Masters is appended after the car and fuel sections and is always present, even
                // when every master table is empty.
                XmlElement Masters = vDomDoc.CreateElement("Masters");
                FuelData.AppendChild(Masters);

                /*---------------- Rates-------------*/

                if (dtFuelRatesSettings.Rows.Count > 0)
                {
                    XmlElement Rates = vDomDoc.CreateElement("Rates");
                    Masters.AppendChild(Rates);

                    // Each settings row becomes a Rate element, with one child per settings
                    // column.
                    foreach (DataRow dr in dtFuelRatesSettings.Rows)
                    {
                        XmlElement Rate = vDomDoc.CreateElement("Rate");
                        Rates.AppendChild(Rate);

                        foreach (DataColumn dc in dtFuelRatesSettings.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            Rate.AppendChild(vEXmlEle);
                        }
                    }
                }
                /*-------------------- Category--------------*/

                if (dtFuelMaster.Rows.Count > 0)
                {
                    XmlElement Categories = vDomDoc.CreateElement("Categories");
                    Masters.AppendChild(Categories);

                    foreach (DataRow dr in dtFuelMaster.Rows)
                    {
                        XmlElement Category = vDomDoc.CreateElement("Category");
                        Categories.AppendChild(Category);

                        foreach (DataColumn dc in dtFuelMaster.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            Category.AppendChild(vEXmlEle);
                        }
                    }
                }

                if (dtVehType.Rows.Count > 0)
                {
                    XmlElement VTypes = vDomDoc.CreateElement("VTypes");
                    Masters.AppendChild(VTypes);

                    foreach (DataRow dr in dtVehType.Rows)
                    {
                        // Vehicle type rows are written as Type elements inside the VTypes
                        // container.
                        XmlElement VType = vDomDoc.CreateElement("Type");
                        VTypes.AppendChild(VType);

                        foreach (DataColumn dc in dtVehType.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            VType.AppendChild(vEXmlEle);
                        }
                    }
                }


                if (dtPayMethod.Rows.Count > 0)
                {
                    XmlElement PayMtds = vDomDoc.CreateElement("PayMtds");
                    Masters.AppendChild(PayMtds);

                    foreach (DataRow dr in dtPayMethod.Rows)
                    {
                        // As in the expense method, both the container and each payment-method row
                        // are named PayMtds.
                        XmlElement PayMtd = vDomDoc.CreateElement("PayMtds");
                        PayMtds.AppendChild(PayMtd);

                        foreach (DataColumn dc in dtPayMethod.Columns)
                        {
                            XmlElement vEXmlEle = vDomDoc.CreateElement(dc.ToString());
                            if (dr[dc].ToString() != "")
                            {
                                vEXmlEle.InnerText = dr[dc].ToString();
                            }
                            PayMtd.AppendChild(vEXmlEle);
                        }
                    }
                }

                // The document is saved only after every query, including the per-row car lookups,
                // has succeeded.
                vDomDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported here with the method-name prefix,
                // and the method returns false without saving.
                cErrorFlag = true;
                cErrorLog = "GetEmpFuelDetails :-" + ex.Message;
                return false;
            }
        }


        public bool GetFuelGrids(string pFilePath, int plimit, int ppageno, int pstatus,
            int vUserId, string vSearchString, string vMode)
        {
            // Fetches fuel requests by passing status, limit, page number, user, mode and search
            // string straight to GetFuelRequests. It then keeps the rows whose Status equals
            // pstatus and writes them as a flat list of Fuel elements. The Fuels root is preceded
            // by a stylesheet reference to TeamRequest.xslt.
            try
            {
                ClearErrors();

                System.Data.DataTable dtFuelReqs = ocExpDB.GetFuelRequests(pstatus,
                    plimit, ppageno, vUserId, vMode, vSearchString);
                if (dtFuelReqs == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                int iTotalRecords = 0;
                DataRow[] drFuelReqs = null;

                // Each branch applies the same filter expression built from pstatus. For example,
                // pstatus 2 gives "Status = 2".
                if (pstatus == 1) // Approved
                {
                    drFuelReqs = dtFuelReqs.Select("Status = " + pstatus);
                }
                else if (pstatus == 0)  // Pending
                {
                    drFuelReqs = dtFuelReqs.Select("Status = " + pstatus);
                }
                else
                {
                    drFuelReqs = dtFuelReqs.Select("Status = " + pstatus);
                }
                // iTotalRecords counts the matching rows in the table that GetFuelRequests
                // returned, not any larger total.
                iTotalRecords = drFuelReqs.Length;

                // The previous file is deleted before the new document is built. If a later step
                // throws, no file remains at pFilePath.
                if (System.IO.File.Exists(pFilePath))
                {
                    System.IO.File.Delete(pFilePath);
                }


                XmlDocument vDomDoc = new System.Xml.XmlDocument();
                System.Xml.XmlDeclaration vXmlDeclaration;
                vXmlDeclaration = vDomDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                vDomDoc.AppendChild(vXmlDeclaration);

                // The xml-stylesheet processing instruction sits between the declaration and the
                // root element. An XSLT-aware viewer then renders the file with TeamRequest.xslt.
                System.Xml.XmlProcessingInstruction xmlProcessingInstruction = null;
                string vXslVal = "type='text/xsl' href='TeamRequest.xslt'";
                xmlProcessingInstruction = vDomDoc.CreateProcessingInstruction("xml-stylesheet", vXslVal);
                vDomDoc.AppendChild(xmlProcessingInstruction);

                System.Xml.XmlElement ResultE = vDomDoc.CreateElement("Fuels");
                vDomDoc.AppendChild(ResultE);

                System.Xml.XmlElement TotalRecE = vDomDoc.CreateElement("TotalRec");

                // TotalRec carries iTotalRecords, the number of Fuel rows written below.
                TotalRecE.InnerText = System.Convert.ToString(iTotalRecords);
                ResultE.AppendChild(TotalRecE);

                // AccountId carries cAccountId, the same value the other methods put into file
                // URLs.
                System.Xml.XmlElement AccountIdE = vDomDoc.CreateElement("AccountId");
                AccountIdE.InnerText = cAccountId.ToString();
                ResultE.AppendChild(AccountIdE);

                // GridStatus labels only pstatus 0, 1 and 2. Any other status gets no GridStatus
                // element. The text for 0 is the literal "Pendding" as written.
                if (pstatus == 0)
                {
                    XmlElement vGridStatus = vDomDoc.CreateElement("GridStatus");
                    vGridStatus.InnerText = "Pendding";
                    ResultE.AppendChild(vGridStatus);
                }
                else if (pstatus == 1)
                {
                    XmlElement vGridStatus = vDomDoc.CreateElement("GridStatus");
                    vGridStatus.InnerText = "Approved";
                    ResultE.AppendChild(vGridStatus);
                }
                else if (pstatus == 2)
                {
                    XmlElement vGridStatus = vDomDoc.CreateElement("GridStatus");
                    vGridStatus.InnerText = "Declined";
                    ResultE.AppendChild(vGridStatus);
                }


                // With no matching rows the root holds only TotalRec (0), AccountId and
                // GridStatus.
                if (drFuelReqs.Length != 0)
                {
                    foreach (DataRow sRow in drFuelReqs)
                    {
                        System.Xml.XmlNode FuelE = vDomDoc.CreateElement("Fuel");
                        ResultE.AppendChild(FuelE);

                        // All fields are read before any element is created. A DBNull in an
                        // integer, double or date column throws and fails the whole grid.
                        int nFuelReqId = System.Convert.ToInt32(sRow["FuelReqId"]);
                        int nEmpId = System.Convert.ToInt32(sRow["EmpId"]);
                        string sEmpCode = System.Convert.ToString(sRow["EmpCode"]);
                        string sFirstName = System.Convert.ToString(sRow["FirstName"]);
                        string sLastName = System.Convert.ToString(sRow["LastName"]);
                        int nFuelId = System.Convert.ToInt32(sRow["FuelId"]);
                        DateTime dtFuelDate = System.Convert.ToDateTime(sRow["FuelDate"]);
                        // The name "STATUS" still finds a column named Status, because DataRow
                        // name lookup falls back to a case-insensitive match when there is no
                        // exact one.
                        int nStatus = System.Convert.ToInt32(sRow["STATUS"]);
                        int nFuelCategoryId = System.Convert.ToInt32(sRow["FuelCategoryId"]);
                        string sFuelCategoryName = System.Convert.ToString(sRow["FuelCategoryName"]);
                        string sVehName = System.Convert.ToString(sRow["VehName"]);
                        int nVehTypeId = System.Convert.ToInt32(sRow["VehTypeId"]);
                        string sVehTypeName = System.Convert.ToString(sRow["VehTypeName"]);
                        int nDistFlag = System.Convert.ToInt32(sRow["DistFlag"]);
                        double nTotalDist = System.Convert.ToDouble(sRow["TotalDist"]);
                        string sDistFrom = System.Convert.ToString(sRow["DistFrom"]);
                        string sDistTo = System.Convert.ToString(sRow["DistTo"]);
                        int nPayMethod = System.Convert.ToInt32(sRow["PayMethod"]);
                        string sPayMethodName = System.Convert.ToString(sRow["PayMethodName"]);
                        string sNotes = System.Convert.ToString(sRow["Notes"]);
                        int nisBillable = System.Convert.ToInt32(sRow["isBillable"]);
                        double nFuelAmt = System.Convert.ToDouble(sRow["FuelAmt"]);

                        System.Xml.XmlNode FuelReqIdE = vDomDoc.CreateElement("FuelReqId");
                        FuelReqIdE.InnerText = Convert.ToString(nFuelReqId);
                        FuelE.AppendChild(FuelReqIdE);

                        System.Xml.XmlNode EmpIdE = vDomDoc.CreateElement("EmpId");
                        EmpIdE.InnerText = Convert.ToString(nEmpId);
                        FuelE.AppendChild(EmpIdE);
                        System.Xml.XmlNode EmpCodeE = vDomDoc.CreateElement("EmpCode");
                        EmpCodeE.InnerText = sEmpCode;
                        FuelE.AppendChild(EmpCodeE);

                        System.Xml.XmlNode FirstNameE = vDomDoc.CreateElement("FirstName");
                        FirstNameE.InnerText = sFirstName;
                        FuelE.AppendChild(FirstNameE);

                        System.Xml.XmlNode LastNameE = vDomDoc.CreateElement("LastName");
                        LastNameE.InnerText = sLastName;
                        FuelE.AppendChild(LastNameE);

                        System.Xml.XmlNode FuelIdE = vDomDoc.CreateElement("FuelId");
                        FuelIdE.InnerText = Convert.ToString(nFuelId);
                        FuelE.AppendChild(FuelIdE);

                        System.Xml.XmlNode FuelDateE = vDomDoc.CreateElement("FuelDate");
                        // FuelDate uses dd-MM-yyyy with literal hyphens, unlike the
                        // culture-dependent slash format in GetEmpFuelDetails.
                        FuelDateE.InnerText = dtFuelDate.ToString("dd-MM-yyyy");
                        FuelE.AppendChild(FuelDateE);


                        System.Xml.XmlNode StatusE = vDomDoc.CreateElement("Status");
                        StatusE.InnerText = nStatus.ToString();
                        FuelE.AppendChild(StatusE);

                        System.Xml.XmlNode FuelCategoryIdE = vDomDoc.CreateElement("FuelCategoryId");
                        FuelCategoryIdE.InnerText = Convert.ToString(nFuelCategoryId);
                        FuelE.AppendChild(FuelCategoryIdE);

                        System.Xml.XmlNode FuelCategoryNameE = vDomDoc.CreateElement("FuelCategoryName");
                        FuelCategoryNameE.InnerText = sFuelCategoryName;
                        FuelE.AppendChild(FuelCategoryNameE);

                        System.Xml.XmlNode VehNameE = vDomDoc.CreateElement("VehName");
                        VehNameE.InnerText = sVehName;
                        FuelE.AppendChild(VehNameE);

                        System.Xml.XmlNode VehTypeIdE = vDomDoc.CreateElement("VehTypeId");
                        VehTypeIdE.InnerText = Convert.ToString(nVehTypeId);
                        FuelE.AppendChild(VehTypeIdE);

                        System.Xml.XmlNode VehTypeNameE = vDomDoc.CreateElement("VehTypeName");
                        VehTypeNameE.InnerText = sVehTypeName;
                        FuelE.AppendChild(VehTypeNameE);

                        System.Xml.XmlNode DistFlagE = vDomDoc.CreateElement("DistFlag");
                        DistFlagE.InnerText = Convert.ToString(nDistFlag);
                        FuelE.AppendChild(DistFlagE);

                        System.Xml.XmlNode TotalDistE = vDomDoc.CreateElement("TotalDist");
                        // Convert.ToString on a double uses the current culture, so TotalDist and
                        // FuelAmt may be written with a comma as the decimal separator.
                        TotalDistE.InnerText = Convert.ToString(nTotalDist);
                        FuelE.AppendChild(TotalDistE);

                        System.Xml.XmlNode DistFromE = vDomDoc.CreateElement("DistFrom");
                        DistFromE.InnerText = sDistFrom;
                        FuelE.AppendChild(DistFromE);

                        System.Xml.XmlNode DistToE = vDomDoc.CreateElement("DistTo");
                        DistToE.InnerText = sDistTo;
                        FuelE.AppendChild(DistToE);

                        System.Xml.XmlNode PayMethodE = vDomDoc.CreateElement("PayMethod");
                        PayMethodE.InnerText = Convert.ToString(nPayMethod);
                        FuelE.AppendChild(PayMethodE);

                        System.Xml.XmlNode PayMethodNameE = vDomDoc.CreateElement("PayMethodName");
                        PayMethodNameE.InnerText = sPayMethodName;
                        FuelE.AppendChild(PayMethodNameE);

                        System.Xml.XmlNode NotesE = vDomDoc.CreateElement("Notes");
                        NotesE.InnerText = sNotes;
                        FuelE.AppendChild(NotesE);

                        System.Xml.XmlNode isBillableE = vDomDoc.CreateElement("isBillable");
                        isBillableE.InnerText = Convert.ToString(nisBillable);
                        FuelE.AppendChild(isBillableE);

                        System.Xml.XmlNode FuelAmt = vDomDoc.CreateElement("FuelAmt");
                        FuelAmt.InnerText = Convert.ToString(nFuelAmt);
                        FuelE.AppendChild(FuelAmt);



                    }
                }
              

                // Saved only after every filtered row has been written. The file was already
                // deleted above, so this always writes a fresh file.
                vDomDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a thrown lookup error or a bad conversion, sets the error
                // fields with the method-name prefix and returns false. In that case the deleted
                // file is not replaced.
                cErrorFlag = true;
                cErrorLog = "GetFuelGrids :-" + ex.Message;
                return false;
            }
        }

        
    }
}
