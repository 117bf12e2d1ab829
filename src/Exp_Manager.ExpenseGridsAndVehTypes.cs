/*
 * Turns expense, fuel and vehicle-type data from ocExpDB into XML files or JSON text, and passes
 * vehicle-type saves and updates through to the same data layer. Each public method clears the
 * error state, fetches one or more DataTables, converts rows into XML elements or dictionaries,
 * and then saves to pFilePath or returns the serialised text. Any exception is caught in the same
 * method, which sets cErrorFlag and a cErrorLog prefixed with its own name and returns false or an
 * empty string, so callers must check the result before using a file or reading the error fields.
 * The request grids share one layout: declaration, stylesheet instruction, a root holding
 * TotalRec, AccountId and GridStatus headers, then one child element per row. cAccountId is read
 * by every report that carries an AccountId.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using Jayrock.Json.Conversion;
using System.IO;
using CommonXMLS;

namespace BeldeRix
{
    public partial class Exp_Manager
    {
        /// <summary>
        /// GetExpenseGrids
        /// </summary>
        public bool GetExpenseGrids(string pFilePath, int plimit, int ppageno, int pstatus,int vUserId, string vSearchString, string vMode)
        {
            // Writes one page of expense requests whose status is pstatus to pFilePath as an
            // Expenses document and returns true. A missing column, a null date or number, or a
            // failed save all end in the catch, which returns false.
            try
            {
                // Resets the error state so a flag left by an earlier call cannot be mistaken for
                // a failure of this one.
                ClearErrors();

                // pstatus, plimit, ppageno, vUserId, vMode and vSearchString are passed to the
                // data layer unchanged, and the data layer applies the paging and search. pstatus
                // is used again below to filter rows and to pick the GridStatus label.
                DataTable dt = ocExpDB.GetExpenseRequests(pstatus, plimit, ppageno, vUserId, vMode, vSearchString);
                if (dt == null)
                {
                    // A null table counts as a failure when the data layer has raised its
                    // ErrorFlag. Its ErrorLog becomes the exception message, so the reason reaches
                    // cErrorLog through the catch.
                    if (ocExpDB.ErrorFlag)
                    { throw new Exception(ocExpDB.ErrorLog); }
                }
                // The count is taken before the status filter. If a page of 10 rows holds 7 with
                // STATUS 1, TotalRec reads 10 while only seven Expense elements follow.
                int vtotalRows = dt.Rows.Count;

                DataRow[] rows = null;

                // Rows are filtered again by STATUS after the query, so only rows with exactly the
                // requested status reach the file.
                if (pstatus == 1)
                {
                    // The filter text is built from an integer, so pstatus 2 gives the expression
                    // STATUS = 2. Select returns an empty array rather than null when nothing
                    // matches, and the Length check further down relies on that.
                    rows = dt.Select("STATUS = " + pstatus);
                }
                else if (pstatus == 0)
                {
                    rows = dt.Select("STATUS = " + pstatus);
                }
                else
                {
                    rows = dt.Select("STATUS = " + pstatus);
                }

                // Any earlier file at this path is removed before the new document is built, so a
                // failure later in this method leaves no old report behind.
                if (File.Exists(pFilePath))
                    File.Delete(pFilePath);
                ////// create an xml document object.
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                // The declaration names UTF-8, and XmlDocument.Save uses the declared encoding
                // when it writes the file.
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlProcessingInstruction pi = null;
                // The stylesheet reference is relative, so TeamRequest.xslt must sit beside the
                // saved file for a browser to render it.
                string attrValue = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmlDoc.CreateProcessingInstruction("xml-stylesheet", attrValue);
                // The declaration and the stylesheet instruction must come before the root
                // element, because a stylesheet instruction is honoured only in the prolog.
                // Appending the root first would put this instruction after it.
                xmlDoc.AppendChild(pi);
                // An XmlDocument accepts a single top-level element, so every header and row below
                // is appended under this root.
                XmlElement root = xmlDoc.CreateElement("Expenses");
                xmlDoc.AppendChild(root);


                XmlElement nodeTotRec = xmlDoc.CreateElement("TotalRec");
                // TotalRec is the number of rows the query returned for this page.
                nodeTotRec.InnerText = Convert.ToString(vtotalRows);
                root.AppendChild(nodeTotRec);


                XmlElement nodeAccountId = xmlDoc.CreateElement("AccountId");
                // AccountId comes from the manager's own state and is the same for every element
                // in the file.
                nodeAccountId.InnerText = cAccountId.ToString();
                root.AppendChild(nodeAccountId);

                //GetRequest Grid
                if (pstatus == 0)
                {
                    // Status 0, 1 and 2 map to fixed labels, and a reader must match the text
                    // exactly as written. Any other status writes no GridStatus element, but rows
                    // with that status are still listed.
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Pendding";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pstatus == 1)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Approved";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pstatus == 2)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Declined";
                    root.AppendChild(nodeGridStatus);
                }

                // With no matching rows the file still holds the header elements, so readers
                // always get a valid Expenses root.
                if (rows.Length != 0)
                {
                    // Each Expense element is appended to the root before its fields are read. A
                    // conversion failure partway through leaves a partial element in memory, but
                    // the document is never saved on that path.
                    foreach (DataRow row in rows)
                    {
                        XmlNode nodetransaction = xmlDoc.CreateElement("Expense");
                        root.AppendChild(nodetransaction);

                        // Each Convert call throws on a DBNull in an int or date column, which
                        // fails the whole report through the catch below rather than skipping the
                        // row.
                        int vExpReqId = Convert.ToInt32(row["ExpReqId"]);
                        int vEmpId = Convert.ToInt32(row["EmpId"]);
                        // Convert.ToString turns DBNull into an empty string, so null text columns
                        // produce empty elements instead of failing the report.
                        string vEmpCode = Convert.ToString(row["EmpCode"]);
                        string vFirstName = Convert.ToString(row["FirstName"]);
                        string vLastName = Convert.ToString(row["LastName"]);
                        // The column is looked up as ExPId. A DataTable column lookup ignores case
                        // when only one column matches, and the element keeps the same spelling.
                        int vExpId = Convert.ToInt32(row["ExPId"]);
                        DateTime vExpDate = Convert.ToDateTime(row["ExpDate"]);
                        // Because rows were filtered on STATUS, every Status written here equals
                        // pstatus.
                        int vStatus = Convert.ToInt32(row["STATUS"]);
                        string vExpMerchant = Convert.ToString(row["ExpMerchant"]);
                        int vExpCategoryId = Convert.ToInt32(row["ExpCategoryId"]);
                        string vExpCategoryName = Convert.ToString(row["ExpCategoryName"]);
                        int vPayMethod = Convert.ToInt32(row["PayMethod"]);
                        string vPayMethodName = Convert.ToString(row["PayMethodName"]);
                        string vNotes = Convert.ToString(row["Notes"]);
                        // isBillable is written as the integer's text, not as a true or false
                        // word.
                        int visBillable = Convert.ToInt32(row["isBillable"]);

                        XmlNode nodeExpReqId = xmlDoc.CreateElement("ExpReqId");
                        nodeExpReqId.InnerText = Convert.ToString(vExpReqId);
                        nodetransaction.AppendChild(nodeExpReqId);

                        XmlNode nodeEmpId = xmlDoc.CreateElement("EmpId");
                        nodeEmpId.InnerText = Convert.ToString(vEmpId);
                        nodetransaction.AppendChild(nodeEmpId);

                        XmlNode nodeEmpCode = xmlDoc.CreateElement("EmpCode");
                        nodeEmpCode.InnerText = vEmpCode;
                        nodetransaction.AppendChild(nodeEmpCode);

                        XmlNode nodeFname = xmlDoc.CreateElement("FirstName");
                        nodeFname.InnerText = vFirstName;
                        nodetransaction.AppendChild(nodeFname);

                        XmlNode nodeLName = xmlDoc.CreateElement("LastName");
                        nodeLName.InnerText = vLastName;
                        nodetransaction.AppendChild(nodeLName);

                        XmlNode nodeExpenseId = xmlDoc.CreateElement("ExPId");
                        nodeExpenseId.InnerText = Convert.ToString(vExpId);
                        nodetransaction.AppendChild(nodeExpenseId);

                        XmlNode nodeExpDate = xmlDoc.CreateElement("ExpDate");
                        // Dates are written as day-month-year, for example 05-03-2024, and the
                        // time part is dropped.
                        nodeExpDate.InnerText = vExpDate.ToString("dd-MM-yyyy");
                        nodetransaction.AppendChild(nodeExpDate);

                        XmlNode nodeStatus = xmlDoc.CreateElement("Status");
                        nodeStatus.InnerText = vStatus.ToString();
                        nodetransaction.AppendChild(nodeStatus);
                        
                        XmlNode nodeExpMerchant = xmlDoc.CreateElement("ExpMerchant");
                        nodeExpMerchant.InnerText = vExpMerchant;
                        nodetransaction.AppendChild(nodeExpMerchant);

                        XmlNode nodeExpCategoryId = xmlDoc.CreateElement("ExpCategoryId");
                        nodeExpCategoryId.InnerText = Convert.ToString(vExpCategoryId);
                        nodetransaction.AppendChild(nodeExpCategoryId);

                        XmlNode nodeExpCategoryName = xmlDoc.CreateElement("ExpCategoryName");
                        nodeExpCategoryName.InnerText = vExpCategoryName;
                        nodetransaction.AppendChild(nodeExpCategoryName);

                        XmlNode nodePayMethod = xmlDoc.CreateElement("PayMethod");
                        nodePayMethod.InnerText = Convert.ToString(vPayMethod);
                        nodetransaction.AppendChild(nodePayMethod);

                        XmlNode nodePayMethodName = xmlDoc.CreateElement("PayMethodName");
                        nodePayMethodName.InnerText = vPayMethodName;
                        nodetransaction.AppendChild(nodePayMethodName);

                        XmlNode nodeNotes = xmlDoc.CreateElement("Notes");
                        // Setting InnerText escapes characters such as & and <, so free text in
                        // notes, names or merchants keeps the file well formed.
                        nodeNotes.InnerText = vNotes;
                        nodetransaction.AppendChild(nodeNotes);

                        XmlNode nodeisBillable = xmlDoc.CreateElement("isBillable");
                        nodeisBillable.InnerText = Convert.ToString(visBillable);
                        nodetransaction.AppendChild(nodeisBillable);

                    }
                }

                // The document is written only after all rows are added, so readers never see a
                // partly built file from this call.
                xmlDoc.Save(pFilePath);


                // True means the file at pFilePath now holds this call's document, including the
                // case where it contains headers and no Expense elements.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The exception is not rethrown, so the method-name prefix plus the message is the
                // only record of the cause, and callers must read cErrorLog to learn it.
                cErrorLog = "GetExpenseGrids :-" + ex.Message;
                return false;
            }


        }
        /// <summary>
        /// GetEmpExpenseGrids
        /// </summary>
        public bool GetEmpExpenseGrids(string pFilePath, int vEmpId,int pStatus, int plimit, int ppageno)
        {
            // Builds the same Expenses document as GetExpenseGrids for a single employee's
            // requests. The data call takes status, employee, limit and page in that order, and it
            // takes no user, mode or search text.
            try
            {
                ClearErrors();
                // Rows are fetched for one employee and one status, one page at a time as set by
                // plimit and ppageno.
                DataTable dt = ocExpDB.GetEmpExpenseRequests(pStatus, vEmpId, plimit, ppageno);
                // Same null rule as the team grid: a null table raises the data layer's ErrorLog
                // when its ErrorFlag is set.
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag)
                    { throw new Exception(ocExpDB.ErrorLog); }
                }
                // As in the team grid, this counts the page before the status filter, so it can
                // exceed the number of Expense elements written.
                int vtotalRows = dt.Rows.Count;

                DataRow[] rows = null;

                if (pStatus == 1)
                {
                    // The same integer-built filter as the team grid, for example STATUS = 0 for
                    // pStatus 0.
                    rows = dt.Select("STATUS = " + pStatus);
                }
                else if (pStatus == 0)
                {
                    rows = dt.Select("STATUS = " + pStatus);
                }
                else
                {
                    rows = dt.Select("STATUS = " + pStatus);
                }

                // Once the old file is deleted, any later exception leaves no file at pFilePath.
                // Readers should rely on the returned bool rather than on whether the file exists.
                if (File.Exists(pFilePath))
                    File.Delete(pFilePath);
                ////// create an xml document object.
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlProcessingInstruction pi = null;
                string attrValue = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmlDoc.CreateProcessingInstruction("xml-stylesheet", attrValue);
                xmlDoc.AppendChild(pi);
                // The root name and the stylesheet reference match the team grid, so a reader that
                // handles one of these documents handles the other.
                XmlElement root = xmlDoc.CreateElement("Expenses");
                xmlDoc.AppendChild(root);


                XmlElement nodeTotRec = xmlDoc.CreateElement("TotalRec");
                nodeTotRec.InnerText = Convert.ToString(vtotalRows);
                root.AppendChild(nodeTotRec);


                XmlElement nodeAccountId = xmlDoc.CreateElement("AccountId");
                nodeAccountId.InnerText = cAccountId.ToString();
                root.AppendChild(nodeAccountId);

                //GetRequest status
                if (pStatus == 0)
                {
                    // Same label mapping as the team grid; a status outside 0 to 2 writes no
                    // GridStatus element.
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Pendding";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pStatus == 1)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Approved";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pStatus == 2)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Declined";
                    root.AppendChild(nodeGridStatus);
                }
                if (rows.Length != 0)
                {
                    foreach (DataRow row in rows)
                    {
                        XmlNode nodetransaction = xmlDoc.CreateElement("Expense");
                        root.AppendChild(nodetransaction);

                        // The fields read from the row match the team grid except EmpId. A column
                        // the data call does not return throws ArgumentException and fails the
                        // whole report.
                        int vExpReqId = Convert.ToInt32(row["ExpReqId"]);
                        string vEmpCode = Convert.ToString(row["EmpCode"]);
                        string vFirstName = Convert.ToString(row["FirstName"]);
                        string vLastName = Convert.ToString(row["LastName"]);
                        int vExpId = Convert.ToInt32(row["ExPId"]);
                        // A DateTime column passes straight through Convert.ToDateTime, while a
                        // text value is parsed with the current culture.
                        DateTime vExpDate = Convert.ToDateTime(row["ExpDate"]);
                        int vStatus = Convert.ToInt32(row["STATUS"]);
                        string vExpMerchant = Convert.ToString(row["ExpMerchant"]);
                        int vExpCategoryId = Convert.ToInt32(row["ExpCategoryId"]);
                        string vExpCategoryName = Convert.ToString(row["ExpCategoryName"]);
                        int vPayMethod = Convert.ToInt32(row["PayMethod"]);
                        string vPayMethodName = Convert.ToString(row["PayMethodName"]);
                        string vNotes = Convert.ToString(row["Notes"]);
                        int visBillable = Convert.ToInt32(row["isBillable"]);

                        XmlNode nodeExpReqId = xmlDoc.CreateElement("ExpReqId");
                        nodeExpReqId.InnerText = Convert.ToString(vExpReqId);
                        nodetransaction.AppendChild(nodeExpReqId);

                        // EmpId is taken from the parameter, not from the row, so every Expense
                        // element carries the employee that was asked for.
                        XmlNode nodeEmpId = xmlDoc.CreateElement("EmpId");
                        nodeEmpId.InnerText = Convert.ToString(vEmpId);
                        nodetransaction.AppendChild(nodeEmpId);

                        XmlNode nodeEmpCode = xmlDoc.CreateElement("EmpCode");
                        nodeEmpCode.InnerText = vEmpCode;
                        nodetransaction.AppendChild(nodeEmpCode);

                        XmlNode nodeFname = xmlDoc.CreateElement("FirstName");
                        nodeFname.InnerText = vFirstName;
                        nodetransaction.AppendChild(nodeFname);

                        XmlNode nodeLName = xmlDoc.CreateElement("LastName");
                        nodeLName.InnerText = vLastName;
                        nodetransaction.AppendChild(nodeLName);

                        XmlNode nodeExpenseId = xmlDoc.CreateElement("ExPId");
                        nodeExpenseId.InnerText = Convert.ToString(vExpId);
                        nodetransaction.AppendChild(nodeExpenseId);

                        XmlNode nodeExpDate = xmlDoc.CreateElement("ExpDate");
                        nodeExpDate.InnerText = vExpDate.ToString("dd-MM-yyyy");
                        nodetransaction.AppendChild(nodeExpDate);

                        XmlNode nodeStatus = xmlDoc.CreateElement("Status");
                        // Every written Status equals pStatus here because of the filter above.
                        nodeStatus.InnerText = vStatus.ToString();
                        nodetransaction.AppendChild(nodeStatus);



                        

                        XmlNode nodeExpMerchant = xmlDoc.CreateElement("ExpMerchant");
                        nodeExpMerchant.InnerText = vExpMerchant;
                        nodetransaction.AppendChild(nodeExpMerchant);

                        XmlNode nodeExpCategoryId = xmlDoc.CreateElement("ExpCategoryId");
                        nodeExpCategoryId.InnerText = Convert.ToString(vExpCategoryId);
                        nodetransaction.AppendChild(nodeExpCategoryId);

                        XmlNode nodeExpCategoryName = xmlDoc.CreateElement("ExpCategoryName");
                        nodeExpCategoryName.InnerText = vExpCategoryName;
                        nodetransaction.AppendChild(nodeExpCategoryName);

                        XmlNode nodePayMethod = xmlDoc.CreateElement("PayMethod");
                        nodePayMethod.InnerText = Convert.ToString(vPayMethod);
                        nodetransaction.AppendChild(nodePayMethod);

                        XmlNode nodePayMethodName = xmlDoc.CreateElement("PayMethodName");
                        nodePayMethodName.InnerText = vPayMethodName;
                        nodetransaction.AppendChild(nodePayMethodName);

                        XmlNode nodeNotes = xmlDoc.CreateElement("Notes");
                        nodeNotes.InnerText = vNotes;
                        nodetransaction.AppendChild(nodeNotes);

                        XmlNode nodeisBillable = xmlDoc.CreateElement("isBillable");
                        nodeisBillable.InnerText = Convert.ToString(visBillable);
                        nodetransaction.AppendChild(nodeisBillable);

                    }
                }

                // Nothing is written to disk until this call, so the whole page is saved in one
                // step.
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The error prefix uses " :" here but " :-" in GetExpenseGrids, so any search of
                // the log text must allow for both forms.
                cErrorLog = "GetEmpExpenseGrids :" + ex.Message;
                return false;
            }


        }
        /// <summary>
        /// GetEmpFuelGrids
        /// </summary>
        public bool GetEmpFuelGrids(string pFilePath, int vEmpId, int pStatus, int plimit, int ppageno)
        {
            // Writes one page of an employee's fuel requests to pFilePath, following the same
            // steps as GetEmpExpenseGrids but adding vehicle, distance and amount fields to each
            // element.
            try
            {
                ClearErrors();
                // The arguments follow the same order as the employee expense call: status,
                // employee, limit, page.
                DataTable dt = ocExpDB.GetEmpFuelRequests(pStatus, vEmpId, plimit, ppageno);
                if (dt == null)
                {
                    if (ocExpDB.ErrorFlag)
                    { throw new Exception(ocExpDB.ErrorLog); }
                }
                // Counted before filtering, so TotalRec can be larger than the number of Fuel
                // elements written.
                int vtotalRows = dt.Rows.Count;

                DataRow[] rows = null;

                if (pStatus == 1)
                {
                    // This filter uses the Status column name; DataTable column lookups ignore
                    // case when only one column matches, so it finds STATUS as well.
                    rows = dt.Select("Status = " + pStatus);
                }
                else if (pStatus == 0)
                {
                    rows = dt.Select("Status = " + pStatus);
                }
                else
                {
                    rows = dt.Select("Status = " + pStatus);
                }

                if (File.Exists(pFilePath))
                    File.Delete(pFilePath);
                ////// create an xml document object.
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlProcessingInstruction pi = null;
                string attrValue = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmlDoc.CreateProcessingInstruction("xml-stylesheet", attrValue);
                // The stylesheet instruction is added before the root for the same prolog-order
                // reason as in the expense grids.
                xmlDoc.AppendChild(pi);
                // Fuel reports use a Fuels root with Fuel children, but the same header elements
                // and stylesheet as the expense reports.
                XmlElement root = xmlDoc.CreateElement("Fuels");
                xmlDoc.AppendChild(root);


                XmlElement nodeTotRec = xmlDoc.CreateElement("TotalRec");
                nodeTotRec.InnerText = Convert.ToString(vtotalRows);
                root.AppendChild(nodeTotRec);


                XmlElement nodeAccountId = xmlDoc.CreateElement("AccountId");
                nodeAccountId.InnerText = cAccountId.ToString();
                root.AppendChild(nodeAccountId);

                //GetRequest
                if (pStatus == 0)
                {
                    // The status labels match those in both expense grids.
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Pendding";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pStatus == 1)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Approved";
                    root.AppendChild(nodeGridStatus);
                }
                else if (pStatus == 2)
                {
                    XmlElement nodeGridStatus = xmlDoc.CreateElement("GridStatus");
                    nodeGridStatus.InnerText = "Declined";
                    root.AppendChild(nodeGridStatus);
                }
                if (rows.Length != 0)
                {
                    foreach (DataRow row in rows)
                    {
                        // One Fuel element per matching row, appended before its fields are read.
                        XmlNode nodetransaction = xmlDoc.CreateElement("Fuel");
                        root.AppendChild(nodetransaction);

                        // The row must hold FuelReqId, FuelId, FuelDate, STATUS, the category,
                        // vehicle, distance, payment and billing columns, and FuelAmt. A missing
                        // column or a DBNull in an int, double or date column throws and fails the
                        // report.
                        int vFuelReqId = Convert.ToInt32(row["FuelReqId"]);
                        string vEmpCode = Convert.ToString(row["EmpCode"]);
                        string vFirstName = Convert.ToString(row["FirstName"]);
                        string vLastName = Convert.ToString(row["LastName"]);
                        int vFuelId = Convert.ToInt32(row["FuelId"]);
                        DateTime vFuelDate = Convert.ToDateTime(row["FuelDate"]);
                        int vStatus = Convert.ToInt32(row["STATUS"]);
                        int vFuelCategoryId = Convert.ToInt32(row["FuelCategoryId"]);
                        string vFuelCategoryName = Convert.ToString(row["FuelCategoryName"]);
                        string vVehName = Convert.ToString(row["VehName"]);
                        int vVehTypeId = Convert.ToInt32(row["VehTypeId"]);
                        string vVehTypeName = Convert.ToString(row["VehTypeName"]);
                        // DistFlag is read and written as a plain integer, with no meaning applied
                        // to it here.
                        int vDistFlag = Convert.ToInt32(row["DistFlag"]);
                        // TotalDist and FuelAmt are read as doubles and written with the default
                        // number format, unlike the two-decimal totals report.
                        double vTotalDist = Convert.ToDouble(row["TotalDist"]);
                        // DistFrom and DistTo are copied as text, and DBNull becomes empty
                        // elements.
                        string vDistFrom = Convert.ToString(row["DistFrom"]);
                        string vDistTo = Convert.ToString(row["DistTo"]);
                        int vPayMethod = Convert.ToInt32(row["PayMethod"]);
                        string vPayMethodName = Convert.ToString(row["PayMethodName"]);
                        string vNotes = Convert.ToString(row["Notes"]);
                        int visBillable = Convert.ToInt32(row["isBillable"]);

                        // FuelAmt is read last but appended last as well. The element order in the
                        // file follows the AppendChild calls, not the order in which values are
                        // read.
                        double vFuelAmt = Convert.ToDouble(row["FuelAmt"]);

                        XmlNode nodeFuelReqId = xmlDoc.CreateElement("FuelReqId");
                        nodeFuelReqId.InnerText = Convert.ToString(vFuelReqId);
                        nodetransaction.AppendChild(nodeFuelReqId);

                        XmlNode nodeEmpId = xmlDoc.CreateElement("EmpId");
                        // As with expenses, EmpId here is the requested employee rather than a
                        // value read from the row.
                        nodeEmpId.InnerText = Convert.ToString(vEmpId);
                        nodetransaction.AppendChild(nodeEmpId);

                        XmlNode nodeEmpCode = xmlDoc.CreateElement("EmpCode");
                        nodeEmpCode.InnerText = vEmpCode;
                        nodetransaction.AppendChild(nodeEmpCode);

                        XmlNode nodeFname = xmlDoc.CreateElement("FirstName");
                        nodeFname.InnerText = vFirstName;
                        nodetransaction.AppendChild(nodeFname);

                        XmlNode nodeLName = xmlDoc.CreateElement("LastName");
                        nodeLName.InnerText = vLastName;
                        nodetransaction.AppendChild(nodeLName);

                        XmlNode nodeFuelId = xmlDoc.CreateElement("FuelId");
                        nodeFuelId.InnerText = Convert.ToString(vFuelId);
                        nodetransaction.AppendChild(nodeFuelId);

                        XmlNode nodeFuelDate = xmlDoc.CreateElement("FuelDate");
                        // Fuel dates use the same day-month-year format as expense dates.
                        nodeFuelDate.InnerText = vFuelDate.ToString("dd-MM-yyyy");
                        nodetransaction.AppendChild(nodeFuelDate);

                        XmlNode nodeStatus = xmlDoc.CreateElement("Status");
                        nodeStatus.InnerText = vStatus.ToString();
                        nodetransaction.AppendChild(nodeStatus);

                        XmlNode nodeFuelCategoryId = xmlDoc.CreateElement("FuelCategoryId");
                        nodeFuelCategoryId.InnerText = Convert.ToString(vFuelCategoryId);
                        nodetransaction.AppendChild(nodeFuelCategoryId);

                        XmlNode nodeFuelCategoryName = xmlDoc.CreateElement("FuelCategoryName");
                        nodeFuelCategoryName.InnerText = vFuelCategoryName;
                        nodetransaction.AppendChild(nodeFuelCategoryName);

                        XmlNode nodeVehName = xmlDoc.CreateElement("VehName");
                        nodeVehName.InnerText = vVehName;
                        nodetransaction.AppendChild(nodeVehName);

                        XmlNode nodeVehTypeId = xmlDoc.CreateElement("VehTypeId");
                        nodeVehTypeId.InnerText = Convert.ToString(vVehTypeId);
                        nodetransaction.AppendChild(nodeVehTypeId);

                        XmlNode nodeVehTypeName = xmlDoc.CreateElement("VehTypeName");
                        nodeVehTypeName.InnerText = vVehTypeName;
                        nodetransaction.AppendChild(nodeVehTypeName);

                        XmlNode nodeDistFlag = xmlDoc.CreateElement("DistFlag");
                        nodeDistFlag.InnerText = Convert.ToString(vDistFlag);
                        nodetransaction.AppendChild(nodeDistFlag);

                        XmlNode nodeTotalDist = xmlDoc.CreateElement("TotalDist");
                        // Convert.ToString on a double uses the current culture, so 12.5 can
                        // appear as 12.5 or 12,5 depending on the server settings.
                        nodeTotalDist.InnerText = Convert.ToString(vTotalDist);
                        nodetransaction.AppendChild(nodeTotalDist);

                        XmlNode nodeDistFrom = xmlDoc.CreateElement("DistFrom");
                        nodeDistFrom.InnerText = vDistFrom;
                        nodetransaction.AppendChild(nodeDistFrom);

                        XmlNode nodeDistTo = xmlDoc.CreateElement("DistTo");
                        nodeDistTo.InnerText = vDistTo;
                        nodetransaction.AppendChild(nodeDistTo);

                        XmlNode nodePayMethod = xmlDoc.CreateElement("PayMethod");
                        nodePayMethod.InnerText = Convert.ToString(vPayMethod);
                        nodetransaction.AppendChild(nodePayMethod);

                        XmlNode nodePayMethodName = xmlDoc.CreateElement("PayMethodName");
                        nodePayMethodName.InnerText = vPayMethodName;
                        nodetransaction.AppendChild(nodePayMethodName);

                        XmlNode nodeNotes = xmlDoc.CreateElement("Notes");
                        nodeNotes.InnerText = vNotes;
                        nodetransaction.AppendChild(nodeNotes);

                        XmlNode nodeisBillable = xmlDoc.CreateElement("isBillable");
                        nodeisBillable.InnerText = Convert.ToString(visBillable);
                        nodetransaction.AppendChild(nodeisBillable);

                        XmlNode nodeFuelAmt = xmlDoc.CreateElement("FuelAmt");
                        // FuelAmt closes each Fuel element, after isBillable.
                        nodeFuelAmt.InnerText = Convert.ToString(vFuelAmt);
                        nodetransaction.AppendChild(nodeFuelAmt);

                    }
                }

                // Saving after the loop means a failure on any row leaves no file, since the
                // earlier file was already deleted.
                xmlDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The error prefix names this method so a fuel failure can be told apart from an
                // expense failure in the log.
                cErrorLog = "GetEmpFuelGrids :" + ex.Message;
                return false;
            }


        }
        /// <summary>
        /// GetEmpExpCategory
        /// </summary>
        public string GetEmpExpCategory(int vEmpId)
        {
            // Returns the expense categories open to one employee as JSON text. Master categories
            // are used when the employee has none, and an empty string is returned on failure.
            try
            {
                ClearErrors();

                // Each category becomes its own dictionary, and the list keeps the row order of
                // whichever table is used.
                List<Dictionary<string, string>> vEmpCategories = new List<Dictionary<string, string>>();
                Dictionary<string, string> tMapEmpCat;

                // Unlike the grids, a null table here fails at once, whatever the state of the
                // data layer's ErrorFlag.
                DataTable dt = ocExpDB.GetEmpExpDetails(vEmpId);
                if (dt == null)
                {
                    throw new Exception(ocExpDB.ErrorLog);
                }
                // When the employee has no categories of their own, every master category from
                // GetExpMasters(1) is offered instead, so the list is never narrowed to nothing by
                // a missing setup.
                if (dt.Rows.Count == 0)
                {
                    // The argument 1 is passed to the master lookup as it stands.
                    DataTable dtExp = ocExpDB.GetExpMasters(1);
                    // A null master table is raised as an error when the data layer's ErrorFlag is
                    // set.
                    if (dtExp == null)
                    {
                        if (ocExpDB.ErrorFlag)
                        { throw new Exception(ocExpDB.ErrorLog); }
                    }

                    // Each master row must carry Id and Name columns, the same shape as the
                    // employee-specific rows below.
                    foreach (DataRow row in dtExp.Rows)
                    {
                        tMapEmpCat = new Dictionary<string, string>();
                        // Dictionary.Add throws on a duplicate key. Each row gets a fresh
                        // dictionary, so ExpId and ExpName are each added once per row.
                        tMapEmpCat.Add("ExpId", Convert.ToString(row["Id"]));
                        tMapEmpCat.Add("ExpName", Convert.ToString(row["Name"]));
                        vEmpCategories.Add(tMapEmpCat);
                    }

                }
                else
                {
                    // Employee-specific rows use the same Id and Name columns and the same ExpId
                    // and ExpName keys as the fallback, so callers see one shape either way.
                    foreach (DataRow row in dt.Rows)
                    {
                        tMapEmpCat = new Dictionary<string, string>();
                        tMapEmpCat.Add("ExpId", Convert.ToString(row["Id"]));
                        tMapEmpCat.Add("ExpName", Convert.ToString(row["Name"]));
                        vEmpCategories.Add(tMapEmpCat);
                    }
                }

                // The JSON has the shape {"Expenses":[{"ExpId":"..","ExpName":".."}]}, and both
                // values are strings because each is converted before being added.
                Dictionary<string, object> mapReturn = new Dictionary<string, object>();
                mapReturn.Add("Expenses", vEmpCategories);
                // The list goes out under the single key Expenses, and a JSON error raised here is
                // caught and reported like a data error.
                return giveJson(mapReturn);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpExpCategory :" + ex.Message;
                // An empty string, not "{}", tells the caller the lookup failed; the reason is in
                // cErrorLog.
                return string.Empty;
            }
        }

        /// <summary>
        /// Serialises through Jayrock, so dictionaries become JSON objects and lists become arrays.
        /// </summary>
        private string giveJson(object convertme)
        {
            // The result is the serialised text only; no file is written for categories.
            return JsonConvert.ExportToString(convertme);
        }


        /// <summary>
        /// Returns true only when the data layer reports success; on false its error log becomes
        /// this method's error message.
        /// </summary>
        public bool StoreVehType(string vVehType, int vUserId)
        {
            try
            {
                ClearErrors();

                // Any exception from inside the data call takes the same path as a false result,
                // and both end with false and an error log prefixed StoreVehType.
                bool vFlag = ocExpDB.StoreVehType(vVehType, vUserId);
                if (vFlag == false)
                { throw new Exception(ocExpDB.ErrorLog); }
                else { return true; }
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "StoreVehType :" + e.Message;
                // The method returns false without rethrowing, so the caller reads cErrorLog for
                // the data layer's reason.
                return false;
            }

        }

        /// <summary>
        /// Same success rule as StoreVehType, applied to an existing vehicle type id.
        /// </summary>
        public bool UpdateVehType(int vehTypeId, string vVehType, int vUserId)
        {
            try
            {
                ClearErrors();

                // vehTypeId, the new name and the user are passed to the data layer unchanged, and
                // its bool decides the result.
                bool vFlag = ocExpDB.UpdateVehType(vehTypeId, vVehType, vUserId);
                if (vFlag == false)
                { throw new Exception(ocExpDB.ErrorLog); }
                else { return true; }
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "UpdateVehType :" + e.Message;
                // The failure handling is the same as in StoreVehType, with this method's name as
                // the prefix.
                return false;
            }

        }
        /// <summary>
        /// Writes one page of vehicle types to pFilePath as a VehTypes document with a TotalRec
        /// count and one VehType element per row. It returns false and sets the error state on any
        /// failure.
        /// </summary>
        public bool GetVehTypeMaster(string pFilePath, int plimit, int ppageno, string vSearchString, string vMode)
        {
            try
            {
                ClearErrors();

                // The arguments go in the order limit, page, mode, search, which differs from the
                // expense-grid calls.
                DataTable dt = ocExpDB.GetVehType(plimit, ppageno, vMode, vSearchString);
                if (dt == null)
                {
                    // A null table fails immediately, with the data layer's ErrorLog as the
                    // message.
                    throw new Exception(ocExpDB.ErrorLog);
                }

                int vtotalRows = 0;

                // TotalRec here counts the rows returned for this page, not all vehicle types.
                vtotalRows = dt.Rows.Count;

                ////// create an xml document object.
                XmlDocument xmlDoc = new XmlDocument();

                // This document has no stylesheet instruction, unlike the request reports.
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                // The root holds TotalRec and the VehType rows only; there is no AccountId or
                // GridStatus header here.
                XmlElement root = xmlDoc.CreateElement("VehTypes");
                xmlDoc.AppendChild(root);
                XmlElement nodeTotRec = xmlDoc.CreateElement("TotalRec");
                nodeTotRec.InnerText = Convert.ToString(vtotalRows);
                root.AppendChild(nodeTotRec);

                // With zero rows the saved document is just the declaration and a root holding
                // TotalRec 0.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Each VehType element holds a child also named VehType for the name text,
                        // so the path VehTypes/VehType/VehType reaches the name.
                        XmlNode nodetransaction = xmlDoc.CreateElement("VehType");
                        root.AppendChild(nodetransaction);

                        int vVehTypeId = Convert.ToInt32(row["VehTypeId"]);
                        string vVehType = Convert.ToString(row["VehType"]);
                        // CreatedBy and UpdatedBy are copied as text, and DBNull becomes an empty
                        // element.
                        string vCreatedBy = Convert.ToString(row["CreatedBy"]);
                        // CreatedOn and UpdatedOn must both be set, since a DBNull date makes the
                        // conversion throw and the whole list fails.
                        DateTime vCreatedOn = Convert.ToDateTime(row["CreatedOn"]);
                        string vUpdatedBy = Convert.ToString(row["UpdatedBy"]);
                        DateTime vUpdatedOn = Convert.ToDateTime(row["UpdatedOn"]);


                        XmlNode nodeVehTypeID = xmlDoc.CreateElement("VehTypeId");
                        nodeVehTypeID.InnerText = Convert.ToString(vVehTypeId);
                        nodetransaction.AppendChild(nodeVehTypeID);

                        XmlNode nodeVehType = xmlDoc.CreateElement("VehType");
                        nodeVehType.InnerText = vVehType;
                        nodetransaction.AppendChild(nodeVehType);

                        XmlNode nodeCreatedBy = xmlDoc.CreateElement("CreatedBy");
                        nodeCreatedBy.InnerText = vCreatedBy;
                        nodetransaction.AppendChild(nodeCreatedBy);

                        XmlNode nodeCreatedOn = xmlDoc.CreateElement("CreatedOn");
                        // Audit times keep hours and minutes, for example 05-03-2024 14:30.
                        nodeCreatedOn.InnerText = vCreatedOn.ToString("dd-MM-yyyy HH:mm");
                        nodetransaction.AppendChild(nodeCreatedOn);

                        XmlNode nodeUpdatedBy = xmlDoc.CreateElement("UpdatedBy");
                        nodeUpdatedBy.InnerText = vUpdatedBy;
                        nodetransaction.AppendChild(nodeUpdatedBy);

                        XmlNode nodeUpdatedOn = xmlDoc.CreateElement("UpdatedOn");
                        nodeUpdatedOn.InnerText = vUpdatedOn.ToString("dd-MM-yyyy HH:mm");
                        nodetransaction.AppendChild(nodeUpdatedOn);

                    }
                }

                // Save overwrites an existing file at this path, so no delete is done first here.
                xmlDoc.Save(pFilePath);

                // True means the file was saved, even if it lists no vehicle types.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetVehTypeMaster :" + ex.Message;
                return false;
            }

        }
        /// <summary>
        /// GetEmpExpFuelTotal
        /// </summary>
       
        public bool GetEmpExpFuelTotal(string pFilePath, int pEmpId, int pLimit, int pPageNo, int vUserId, string vSearchString, string vMode)
        {
            // Builds an Employees document listing each employee visible to vUserId with branch,
            // job role, and separate expense and fuel totals for the accounting year that starts
            // at the settings' FromDate.
            try
            {
                ClearErrors();

                // The caller's branches and job roles are fetched as XML strings and handed to the
                // query that picks the employees.
                string vUserBranchXML = ocCoXML.GetUserBranchXML(vUserId);
                // Both XML strings come from ocCoXML for the same user and are passed on as they
                // stand; a failure in either lookup reaches the catch.
                string vUserJobRoleXML = ocCoXML.GetUserJobRoleXML(vUserId);

                //Get Employee List (which are under request logged user)
                DataTable dtEmpList = ocExpDB.GetEmployeeListExp(vUserBranchXML, vUserJobRoleXML, pEmpId, pLimit, pPageNo, vMode, vSearchString);
                // A null employee list fails at once, with the data layer's ErrorLog as the
                // message.
                if (dtEmpList == null)
                { throw new Exception(ocExpDB.ErrorLog); }

                // The accounting year starts at the FromDate of the expense settings; when several
                // rows come back the last one read wins, and 1900-01-01 marks that none was found.
                DateTime vFromDate = new DateTime(1900, 01, 01);
                // A null settings table fails at once. An empty one leaves vFromDate at
                // 1900-01-01.
                DataTable dtExpSettings = ocExpDB.GetExpSettings();
                if (dtExpSettings == null)
                { throw new Exception(ocExpDB.ErrorLog); }
                foreach (DataRow row in dtExpSettings.Rows)
                {
                    // A DBNull FromDate throws here and fails the report.
                    vFromDate = Convert.ToDateTime(row["FromDate"]);
                }
                // The 1900-01-01 date is only treated as an error when the data layer also raised
                // its error flag; otherwise the totals are taken from 1900 onward.
                if (vFromDate.ToString("yyyy-MM-dd") == "1900-01-01")
                {
                    if (ocExpDB.ErrorFlag)
                    { throw new Exception(ocExpDB.ErrorLog); }
                }
                // The window closes one day short of a full year after the start, so FromDate
                // 01-04-2023 gives a closing date of 31-03-2024, and both dates are passed without
                // a time part.
                DateTime vToDateExpense = vFromDate.AddDays(-1);
                // The year is added after the day is taken off. FromDate 01-03-2024 becomes
                // 29-02-2024 and then 28-02-2025, because AddYears moves 29 February to 28
                // February.
                vToDateExpense = vToDateExpense.AddYears(1);
                //Expense
                DataTable dtEmployeeExpen = ocExpDB.GetEmployeeExpen(vFromDate.Date, vToDateExpense.Date);
                if (dtEmployeeExpen == null)
                {
                    // A null expense table is raised as an error when the data layer's ErrorFlag
                    // is set.
                    if (ocExpDB.ErrorFlag)
                    { throw new Exception(ocExpDB.ErrorLog); }
                }
                //Fuel
                DataTable dtEmployeeFuel = ocExpDB.GetEmployeeFuel(vFromDate.Date, vToDateExpense.Date);
                // Unlike the expense table, a null fuel table fails at once.
                if (dtEmployeeFuel == null)
                { throw new Exception(ocExpDB.ErrorLog); }

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlProcessingInstruction pi = null;
                string attrValue = "type='text/xsl' href='TeamRequest.xslt'";
                pi = xmlDoc.CreateProcessingInstruction("xml-stylesheet", attrValue);
                xmlDoc.AppendChild(pi);
                // The root holds AccountId and Employee elements only; there is no TotalRec or
                // GridStatus header in this report.
                XmlElement root = xmlDoc.CreateElement("Employees");
                xmlDoc.AppendChild(root);

                XmlElement nodeAccountId = xmlDoc.CreateElement("AccountId");
                nodeAccountId.InnerText = cAccountId.ToString();
                root.AppendChild(nodeAccountId);

                // One Employee element is written per listed employee, even when neither total has
                // any rows behind it.
                foreach (DataRow rowEmp in dtEmpList.Rows)
                {
                    // Each employee row must hold EmpId, EmpCode, EmpName, BranchId, BranchCode,
                    // BranchName, JobRoleId and JobRoleName. A missing column or a DBNull id
                    // throws and fails the report.
                    int vEmpId = Convert.ToInt32(rowEmp["EmpId"]);
                    string vEmpCode = Convert.ToString(rowEmp["EmpCode"]);
                    string vEmpName = Convert.ToString(rowEmp["EmpName"]);
                    int vBranchId = Convert.ToInt32(rowEmp["BranchId"]);
                    string vBranchCode = Convert.ToString(rowEmp["BranchCode"]);
                    string vBranchName = Convert.ToString(rowEmp["BranchName"]);

                    int vJobRoleId = Convert.ToInt32(rowEmp["JobRoleId"]);
                    string vJobRoleName = Convert.ToString(rowEmp["JobRoleName"]);
                    

                    // The employee id is quoted in the filter and the DataTable converts it to the
                    // column type, so EmpId 5 becomes "EmpId='5'"; employees with no rows keep a
                    // total of zero.
                    DataRow[] rowExp = dtEmployeeExpen.Select("EmpId='" + vEmpId + "'");
                    // The total starts at zero, so an employee with no expense rows gets 0.00.
                    double vTotalExp = 0;
                    if (rowExp.Length != 0)
                    {
                        foreach (DataRow row in rowExp)
                        {
                            double vExpAmt = Convert.ToDouble(row["ExpAmt"]);
                            vTotalExp = vTotalExp + vExpAmt;
                        }
                    }
                    // Fuel amounts are summed the same way as expenses, over the same year window,
                    // and kept separate from them in the output.
                    DataRow[] rowFuel = dtEmployeeFuel.Select("EmpId='" + vEmpId + "'");
                    // The fuel total also starts at zero, giving 0.00 for an employee with no fuel
                    // rows.
                    double vTotalFuel = 0;
                    if (rowFuel.Length != 0)
                    {
                        foreach (DataRow row1 in rowFuel)
                        {
                            // FuelAmt follows the same rule as ExpAmt: a DBNull value throws and
                            // fails the report.
                            double vFuelAmt = Convert.ToDouble(row1["FuelAmt"]);

                            vTotalFuel = vTotalFuel + vFuelAmt;
                        }
                    }

                    // The Employee element is built after both totals are known, so each element
                    // is complete when appended.
                    XmlNode nodetransaction = xmlDoc.CreateElement("Employee");
                    root.AppendChild(nodetransaction);

                    XmlNode nodeEmpId = xmlDoc.CreateElement("EmpId");
                    nodeEmpId.InnerText = Convert.ToString(vEmpId);
                    nodetransaction.AppendChild(nodeEmpId);

                    XmlNode nodeEmpCode = xmlDoc.CreateElement("EmpCode");
                    nodeEmpCode.InnerText = vEmpCode;
                    nodetransaction.AppendChild(nodeEmpCode);

                    XmlNode nodeEmpName = xmlDoc.CreateElement("EmpName");
                    nodeEmpName.InnerText = vEmpName;
                    nodetransaction.AppendChild(nodeEmpName);

                    XmlNode nodeBranchId = xmlDoc.CreateElement("BranchId");
                    nodeBranchId.InnerText = Convert.ToString(vBranchId);
                    nodetransaction.AppendChild(nodeBranchId);

                    XmlNode nodeBranchCode = xmlDoc.CreateElement("BranchCode");
                    nodeBranchCode.InnerText = vBranchCode;
                    nodetransaction.AppendChild(nodeBranchCode);

                    XmlNode nodeBranchName = xmlDoc.CreateElement("BranchName");
                    nodeBranchName.InnerText = vBranchName;
                    nodetransaction.AppendChild(nodeBranchName);

                    XmlNode nodeJobRoleId = xmlDoc.CreateElement("JobRoleId");
                    nodeJobRoleId.InnerText = Convert.ToString(vJobRoleId);
                    nodetransaction.AppendChild(nodeJobRoleId);

                    XmlNode nodeJobRoleName = xmlDoc.CreateElement("JobRoleName");
                    nodeJobRoleName.InnerText = vJobRoleName;
                    nodetransaction.AppendChild(nodeJobRoleName);

                    XmlNode nodeExp = xmlDoc.CreateElement("TotalExp");
                    // Totals are always written with two decimals, so 12.5 becomes "12.50" and
                    // zero becomes "0.00".
                    nodeExp.InnerText = vTotalExp.ToString("0.00");
                    nodetransaction.AppendChild(nodeExp);

                    XmlNode nodeFuel = xmlDoc.CreateElement("TotalFuel");
                    // The "0.00" format rounds to two places, so 3.456 becomes 3.46, and it uses
                    // the current culture's decimal separator.
                    nodeFuel.InnerText = vTotalFuel.ToString("0.00");
                    nodetransaction.AppendChild(nodeFuel);

                }
                // The file is written only after every employee has been added, so a failure part
                // way leaves the previous file untouched.
                xmlDoc.Save(pFilePath);

                // True means the file now lists every employee from the list query, in that
                // query's row order.
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The method name prefix in cErrorLog identifies which report failed when several
                // are built in one request.
                cErrorLog = "GetEmpExpFuelTotal :" + ex.Message;
                return false;
            }


        }


    }

}
