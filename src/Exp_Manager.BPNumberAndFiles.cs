/*
 * Part of Exp_Manager that turns data-layer results from ocExpDB into three kinds of output: XML
 * files saved to a caller-given path for BP number requests, credit card entries and fuel details;
 * JSON envelopes built by giveJson with a "Success" code and a "data" payload; and file-system
 * changes for credit card imports and uploads. Each public method catches its own exceptions, sets
 * cErrorFlag and cErrorLog, and reports failure by returning false or a "Success" of "0" instead
 * of throwing. Failures in ocExpDB and ocAddBPN are found by checking their ErrorFlag and ErrorLog
 * after a zero, false or null result. The CSV import runs in two steps: SaveFileData calls
 * ReadCSV, which resolves each employee code through ocExpDB before any row is sent to
 * AddCreditCardMaster. cAccountId is read both to fill XML elements and to build per-account
 * folder paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;
using System.IO;

using Common;

namespace BeldeRix
{
   public partial class Exp_Manager
    {
       /// <summary>
       /// Writes an XML file of the user's BP number requests that share one STATUS value, and
       /// returns true once it is saved. A null table is treated as a failure and rethrown with the
       /// data layer's log. On any exception the method returns false and the message, prefixed
       /// with the method name, is kept in cErrorLog.
       /// </summary>
       public bool GetBPNoReq(string pFilePath, int pstatus, int vUserId, string vGridMode)
       {
           try
           {
               ClearErrors();
               DataTable ocTable = ocExpDB.GetBPNoReq(vUserId);
               if (ocTable == null)
               {
                   throw (new Exception(ocExpDB.ErrorLog));
               } 
               int _totalRec = 0;
               DataRow[] ocExpRows = null;
               // All four branches apply the same filter, "STATUS = n", so any pstatus value
               // selects the rows whose STATUS equals it. For example, pstatus 2 keeps only the
               // rows with STATUS 2.
               if (pstatus == 1)
               {
                   ocExpRows = ocTable.Select("STATUS = " + pstatus);

               }
               else if (pstatus == 0)
               {
                   ocExpRows = ocTable.Select("STATUS = " + pstatus);

               }
               else if (pstatus == 2)
               {
                   ocExpRows = ocTable.Select("STATUS = " + pstatus);

               }
               else
               {
                   ocExpRows = ocTable.Select("STATUS = " + pstatus);

               }
               // TotalRec in the XML is the count after filtering, not the size of the whole
               // table.
               _totalRec = ocExpRows.Length;


               // Any file already at the target path is deleted before the new document is built.
               if (System.IO.File.Exists(pFilePath))
               {
                   System.IO.File.Delete(pFilePath);
               }
               System.Xml.XmlDocument xd1 = new System.Xml.XmlDocument();
               System.Xml.XmlDeclaration docNode1 = xd1.CreateXmlDeclaration("1.0", "utf-8", null);
               xd1.AppendChild(docNode1);

               // The stylesheet instruction must come after the XML declaration and before the
               // root element; that is why it is appended at this point.
               System.Xml.XmlProcessingInstruction pi = null;
               string piText = "type='text/xsl' href='TeamRequest.xslt'";
               pi = xd1.CreateProcessingInstruction("xml-stylesheet", piText);
               xd1.AppendChild(pi);

               System.Xml.XmlElement root1 = xd1.CreateElement("ExpenseFuels");
               xd1.AppendChild(root1);

               System.Xml.XmlElement nodeTotalRec = xd1.CreateElement("TotalRec");
               nodeTotalRec.InnerText = Convert.ToString(_totalRec);
               root1.AppendChild(nodeTotalRec);

               XmlElement nodeAccountId = xd1.CreateElement("AccountId");
               nodeAccountId.InnerText =cAccountId.ToString();
               root1.AppendChild(nodeAccountId);

               XmlElement nodeGridMode = xd1.CreateElement("GridMode");
               nodeGridMode.InnerText = vGridMode;
               root1.AppendChild(nodeGridMode);

               // Only the values 0, 1, 2 and 4 get a GridStatus element. Any other value, 3
               // included, leaves the element out while the rows are still listed.
               if (pstatus == 0)
               {
                   XmlElement grid1 = xd1.CreateElement("GridStatus");
                   grid1.InnerText = "Pendding";
                   root1.AppendChild(grid1);
               }

               else if (pstatus == 1)
               {
                   XmlElement grid = xd1.CreateElement("GridStatus");
                   grid.InnerText = "Approved";
                   root1.AppendChild(grid);
               }
               else if (pstatus == 2)
               {
                   XmlElement grid = xd1.CreateElement("GridStatus");
                   grid.InnerText = "Declined";
                   root1.AppendChild(grid);

               }
               else if (pstatus == 4)
               {
                   XmlElement grid = xd1.CreateElement("GridStatus");
                   grid.InnerText = "Corrections";
                   root1.AppendChild(grid);

               }


               // When no rows match, the saved document still holds TotalRec (0), AccountId,
               // GridMode and any GridStatus, but no ExpenseFuel children.
               if (ocExpRows.Length != 0)
               {

                   foreach (DataRow dr in ocExpRows)
                   {

                       System.Xml.XmlNode nodeExpenseFuel = xd1.CreateElement("ExpenseFuel");

                       root1.AppendChild(nodeExpenseFuel);
                       int _ExpFuelReqId = Convert.ToInt32(dr["ExpFuelReqId"]);
                       int _EmpId = Convert.ToInt32(dr["EmpId"]);
                       string _EmpCode = Convert.ToString(dr["EmpCode"]);
                       string _FirstName = Convert.ToString(dr["FirstName"]);
                       string _LastName = Convert.ToString(dr["LastName"]);
                       int _ExpFuelId = Convert.ToInt32(dr["ExpFuelId"]);
                       DateTime _ExpFuelDate = Convert.ToDateTime(dr["ExpFuelDate"]);
                       int _Status = Convert.ToInt32(dr["STATUS"]);
                       int _ReqType = Convert.ToInt32(dr["ReqType"]);
                       double _ExpFuelAmt = Convert.ToDouble(dr["ExpFuelAmt"]);
                       int _JobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                       string _JobRoleName = Convert.ToString(dr["JobRoleName"]);

                       XmlNode nodeEmpId = xd1.CreateElement("EmpId");
                       nodeEmpId.InnerText = System.Convert.ToString(_EmpId);
                       nodeExpenseFuel.AppendChild(nodeEmpId);

                       XmlNode nodeEmpCode = xd1.CreateElement("EmpCode");
                       nodeEmpCode.InnerText = _EmpCode;
                       nodeExpenseFuel.AppendChild(nodeEmpCode);


                       XmlNode nodeFirstName = xd1.CreateElement("FirstName");
                       nodeFirstName.InnerText = _FirstName;
                       nodeExpenseFuel.AppendChild(nodeFirstName);

                       XmlNode nodeLastName = xd1.CreateElement("LastName");
                       nodeLastName.InnerText = _LastName;
                       nodeExpenseFuel.AppendChild(nodeLastName);

                       // The element names differ from the column names: ExPId holds ExpFuelId and
                       // ExpReqId holds ExpFuelReqId.
                       XmlNode nodeExPId = xd1.CreateElement("ExPId");
                       nodeExPId.InnerText = System.Convert.ToString(_ExpFuelId);
                       nodeExpenseFuel.AppendChild(nodeExPId);


                       XmlNode nodeExpReqId = xd1.CreateElement("ExpReqId");
                       nodeExpReqId.InnerText = System.Convert.ToString(_ExpFuelReqId);
                       nodeExpenseFuel.AppendChild(nodeExpReqId);
                       XmlNode nodeExpDate = xd1.CreateElement("ExpDate");
                       // Dates are written day first, so 5 March 2024 becomes "05-03-2024".
                       nodeExpDate.InnerText = _ExpFuelDate.ToString("dd-MM-yyyy");
                       nodeExpenseFuel.AppendChild(nodeExpDate);
                       XmlNode nodeStatus = xd1.CreateElement("Status");
                       nodeStatus.InnerText = _Status.ToString();
                       nodeExpenseFuel.AppendChild(nodeStatus);

                       // Only the BpNumber request type gets a label. Every other ReqType is
                       // written as an empty ReqType element.
                       string _ReqTypeName = "";

                       if (_ReqType == (int)ExpFuelEnum.ReqType.BpNumber)
                       {
                           _ReqTypeName = "BP Number";
                       }

                       XmlNode nodeReqType = xd1.CreateElement("ReqType");
                       nodeReqType.InnerText = _ReqTypeName;
                       nodeExpenseFuel.AppendChild(nodeReqType);
                       XmlNode nodeExpFuelAmt = xd1.CreateElement("ExpFuelAmt");


                       // The amount always has two decimals, so 12.5 is written "12.50", using the
                       // current culture's decimal separator.
                       nodeExpFuelAmt.InnerText = _ExpFuelAmt.ToString("0.00");
                       nodeExpenseFuel.AppendChild(nodeExpFuelAmt);


                       XmlNode nodeJobRoleId = xd1.CreateElement("JobRoleId");
                       nodeJobRoleId.InnerText = System.Convert.ToString(_JobRoleId);
                       nodeExpenseFuel.AppendChild(nodeJobRoleId);

                       XmlNode nodeJobRoleName = xd1.CreateElement("JobRoleName");
                       nodeJobRoleName.InnerText = _JobRoleName;
                       nodeExpenseFuel.AppendChild(nodeJobRoleName);
                   }
               }
               xd1.Save(pFilePath);
               return true;
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetBPNoReq :" + ex.Message;
               return false;
           }
       }


       /// <summary>
       /// Returns a JSON envelope whose "data" is the flag from the data layer. A result of 0
       /// counts as an error only when ocExpDB also has ErrorFlag set; otherwise 0 is returned as a
       /// valid flag with "Success" "1". On failure, "Success" is "0" and "data" carries ErrorLog.
       /// </summary>
       public string GetExpApprovalFlag(int vEmpId, int vUserId, int vType)
       {
           try
           {
               int flag = 0;
               flag = ocExpDB.GetExpApprovalFlag(vEmpId, vUserId, vType);
               if (flag == 0)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }
               Dictionary<string, object> lDic = new Dictionary<string, object>();
               lDic.Add("Success", "1");
               lDic.Add("data", flag);
               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetExpApprovalFlag :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }

       }

       /// <summary>
       /// Returns the bank and job role details of one employee as a JSON envelope, using
       /// ocExpDB.GetBPNEmpBankData. Each row becomes a dictionary with ten keys. A table with no
       /// rows gives an empty list with "Success" "1".
       /// </summary>
       public string GetBPNEmpBankData(int vEmpId)
       {
           try
           {
               ClearErrors();
               DataTable oDT = ocExpDB.GetBPNEmpBankData(vEmpId);


               // A null table raises an error only when the data layer has also set its ErrorFlag.
               if (oDT == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               List<Dictionary<string, object>> lD = new List<Dictionary<string, object>>();

               foreach (DataRow dr in oDT.Rows)
               {

                   Dictionary<string, object> lbDic = new Dictionary<string, object>();
                   int _EmpId = Convert.ToInt32(dr["EmpId"]);
                   string _BankName = Convert.ToString(dr["BankName"]);
                   string _AccountNo = Convert.ToString(dr["AccountNo"]);
                   string _SortCode = Convert.ToString(dr["SortCode"]);
                   string _EmpName = Convert.ToString(dr["EmpName"]);
                   string _BranchName = Convert.ToString(dr["BranchName"]);
                   int _JobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                   string _JobRoleName = Convert.ToString(dr["JobRoleName"]);
                   string _Email = Convert.ToString(dr["Email"]);
                   string _AccountName = Convert.ToString(dr["AccountName"]);

                   lbDic.Add("EmpId", _EmpId);
                   lbDic.Add("BankName", _BankName);
                   lbDic.Add("AccountNo", _AccountNo);
                   lbDic.Add("SortCode", _SortCode);
                   lbDic.Add("EmpName", _EmpName);
                   lbDic.Add("BranchName", _BranchName);
                   lbDic.Add("JobRoleId", _JobRoleId);
                   lbDic.Add("JobRoleName", _JobRoleName);
                   lbDic.Add("Email", _Email);
                   lbDic.Add("AccountName", _AccountName);
                   lD.Add(lbDic);

               }
               // The list is turned into a string by giveJson first, and that string is then
               // stored under "data". So "data" carries the list's already serialized text as one
               // string value, not nested objects.
               string jsonString = "";
               jsonString = giveJson(lD);
               Dictionary<string, object> lDic = new Dictionary<string, object>();

               lDic.Add("Success", "1");

               lDic.Add("data", jsonString);

               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetBPNEmpBankData :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }


       }

       /// <summary>
       /// Same output shape as GetBPNEmpBankData, including "data" as a pre-serialized string, but
       /// the rows come from ocExpDB.GetEmpBankDataForBPNo.
       /// </summary>
       public string GetEmpBankData(int vEmpId)
       {
           try
           {
               ClearErrors();
               DataTable oDT = ocExpDB.GetEmpBankDataForBPNo(vEmpId);


               if (oDT == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               List<Dictionary<string, object>> lD = new List<Dictionary<string, object>>();

               foreach (DataRow dr in oDT.Rows)
               {

                   Dictionary<string, object> lbDic = new Dictionary<string, object>();
                   int _EmpId = Convert.ToInt32(dr["EmpId"]);
                   string _BankName = Convert.ToString(dr["BankName"]);
                   string _AccountNo = Convert.ToString(dr["AccountNo"]);
                   string _SortCode = Convert.ToString(dr["SortCode"]);
                   string _EmpName = Convert.ToString(dr["EmpName"]);
                   string _BranchName = Convert.ToString(dr["BranchName"]);
                   int _JobRoleId = Convert.ToInt32(dr["JobRoleId"]);
                   string _JobRoleName = Convert.ToString(dr["JobRoleName"]);
                   string _Email = Convert.ToString(dr["Email"]);
                   string _AccountName = Convert.ToString(dr["AccountName"]);

                   lbDic.Add("EmpId", _EmpId);
                   lbDic.Add("BankName", _BankName);
                   lbDic.Add("AccountNo", _AccountNo);
                   lbDic.Add("SortCode", _SortCode);
                   lbDic.Add("EmpName", _EmpName);
                   lbDic.Add("BranchName", _BranchName);
                   lbDic.Add("JobRoleId", _JobRoleId);
                   lbDic.Add("JobRoleName", _JobRoleName);
                   lbDic.Add("Email", _Email);
                   lbDic.Add("AccountName", _AccountName);
                   lD.Add(lbDic);

               }
               string jsonString = "";
               jsonString = giveJson(lD);
               Dictionary<string, object> lDic = new Dictionary<string, object>();

               lDic.Add("Success", "1");

               lDic.Add("data", jsonString);

               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetEmpBankData :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }


       }
       /// <summary>
       /// Passes the request JSON to ocAddBPN and maps the integer it returns to a response code.
       /// -1 gives "Success" "2" with an already-processed message. Any other value gives "Success"
       /// "1" with that value as "data", and 0 counts as an error only when ocAddBPN has set its
       /// ErrorFlag. An empty pJson skips the call entirely and returns "Success" "1" with data 0.
       /// </summary>
       public string AddBPNumber(string pJson, int pUserId, int pEmpId)
       {
           try
           {
               int _retval = 0;

               if (pJson != "")
               {
                   _retval = ocAddBPN.AddBPNumber(pJson, pUserId, pEmpId);

                   if (_retval == 0)
                   {
                       if (ocAddBPN.ErrorFlag == true)
                       {
                           throw new Exception("AddBPNumber :-" + ocAddBPN.ErrorLog);
                       }
                   }
                   // The -1 check runs only after the zero and error check, so -1 is never seen as
                   // an exception. It returns early, before the normal success envelope is built.
                   if (_retval == -1)
                   {
                       Dictionary<string, object> lbDic = new Dictionary<string, object>();

                       lbDic.Add("Success", "2");
                       lbDic.Add("data", "BP Number request has already been processed");
                       return giveJson(lbDic);
                   }
               }
               Dictionary<string, object> lDic = new Dictionary<string, object>();

               lDic.Add("Success", "1");
               lDic.Add("data", _retval);
               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "AddBPNumber :-" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }
       }

       /// <summary>
       /// Asks ocExpDB to delete one item detail row of one request master and returns "Success"
       /// "1" with an empty "data". A false result counts as an error only when ocExpDB.ErrorFlag
       /// is set; otherwise it is reported as success.
       /// </summary>
       public string DeleteExpItemDetais(int vExpFueReqMastId, int vExpItmDetId)
       {
           try
           {
               ClearErrors();

               bool flag = ocExpDB.DeleleExpItemDetailsById(vExpFueReqMastId, vExpItmDetId);
               if (flag == false)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "1");
               lDic.Add("data", "");
               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "DeleteExpItemDetais :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }
       }

       /// <summary>
       /// Stores a file name against one expense item detail through ocExpDB. It uses the same rule
       /// as the delete above: a false result without ErrorFlag still returns "Success" "1".
       /// </summary>
       public string UpdateExpItemDetFileName(int vExpItemDetId, string vFileName)
       {
           try
           {
               bool flag = ocExpDB.UpdateExpIteDetFileName(vExpItemDetId, vFileName);
               if (flag == false)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "1");
               lDic.Add("data", "");
               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "UpdateExpItemDetFileName :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }
       }

       /// <summary>
       /// Stores a file name against one fuel master record. False with no data-layer ErrorFlag is
       /// still reported as success.
       /// </summary>
       public string UpdateFuelFileName(int vExpFuelMastId, string vFileName)
       {
           try
           {
               bool flag = ocExpDB.UpdateFuelFileName(vExpFuelMastId, vFileName);
               if (flag == false)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "1");
               lDic.Add("data", "");
               return giveJson(lDic);
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "UpdateFuelFileName :" + ex.Message;
               Dictionary<string, string> lDic = new Dictionary<string, string>();
               lDic.Add("Success", "0");
               lDic.Add("data", ErrorLog);
               return giveJson(lDic);
           }
       }



       /// <summary>
       /// Imports a credit card CSV. ReadCSV parses the whole file and resolves employee codes
       /// first, so a bad line anywhere stops the import before any row is saved. After that, each
       /// row goes to AddCreditCardMaster one at a time.
       /// </summary>
       public bool SaveFileData(string vFileName, int vUserId)
       {
           try
           {
               ClearErrors();
               DataTable myTable = ReadCSV(vFileName);
               // ReadCSV returns null on failure after setting this object's error state. Its log
               // is rethrown so the outer catch can record it.
               if (myTable == null)
               {
                   if (ErrorFlag == true)
                   {
                       throw new Exception(ErrorLog);
                   }
               }

               if (myTable.Rows.Count > 0)
               {

                   foreach (DataRow dr in myTable.Rows)
                   {
                       // The table's columns hold text, so the date, employee id and amount are
                       // converted back from strings here. The date is parsed again with the
                       // current culture.
                       string vDate = Convert.ToString(dr["Date"]);
                       string vDesc = Convert.ToString(dr["Description"]);
                       int vEmpId = Convert.ToInt32(dr["EmpId"]);
                       decimal vAmount = Convert.ToDecimal(dr["Amount"]);

                       // The loop stops at the first row the data layer rejects. Rows before it
                       // have already been sent and are not undone here.
                       bool flag = ocExpDB.AddCreditCardMaster(Convert.ToDateTime(vDate), vDesc, vEmpId, vAmount, vUserId, "", 0, 0);
                       if (flag == false)
                       {
                           if (ocExpDB.ErrorFlag == true)
                           {
                               throw new Exception(ocExpDB.ErrorLog);
                           }
                       }
                   }

               }
               return true;
           }
           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "ReadDataFromFile :" + ex.Message;
               return false;
           }
       }

       /// <summary>
       /// Parses a CSV whose lines run EmpCode, Date, Description, TransactionAmount into a
       /// four-column table of Date, Description, EmpId and Amount, with each EmpCode mapped to an
       /// EmpId through ocExpDB. It returns null, with cErrorFlag and cErrorLog set, if any line
       /// fails. The reader is always closed in the finally block.
       /// </summary>
       public DataTable ReadCSV(string vFileName)
       {
           // tot counts the non-header lines handled so far, and is used only to say which line
           // failed.
           int tot = 0;
           StreamReader sr = null;
           try
           {


               DataTable myDt = new DataTable();
               DataColumn dc = null;

               // Columns added without a type default to string, so the DateTime, int and decimal
               // values added later are stored as text.
               dc = myDt.Columns.Add("Date");
               dc = myDt.Columns.Add("Description");
               dc = myDt.Columns.Add("EmpId");
               dc = myDt.Columns.Add("Amount");




               string sLine = string.Empty;
               sr = new StreamReader(vFileName);
               while (!sr.EndOfStream)
               {

                   sLine = sr.ReadLine();
                   // Only a line that exactly matches this header text is skipped, wherever it
                   // appears. A header with different spacing or case is parsed as data and will
                   // fail on its date or amount.
                   if (sLine != "EmpCode,Date,Description,TransactionAmount")
                   {
                       // Fields are split on every comma with no quote handling. A Description
                       // that contains a comma shifts the later fields, and a line with fewer than
                       // four fields throws when indexed.
                       string[] ccom = sLine.Split(',');

                       string EmpCode = ccom[0];
                       string LDate = ccom[1];
                       string Remarks = ccom[2];
                       string LAmount = ccom[3];
                       // Lines with an empty employee code are skipped but still counted in tot.
                       if (EmpCode != "")
                       {
                           int EmpID = ocExpDB.GetEmpId(EmpCode);
                           // GetEmpId returning 0 means either a data-layer error, which is
                           // rethrown with its log, or an unknown code, which is rethrown as a
                           // not-found message.
                           if (EmpID == 0)
                           {
                               if (ocExpDB.ErrorFlag == true)
                               {
                                   throw new Exception(ocExpDB.ErrorLog);
                               }
                               throw new Exception("Employee code " + EmpCode + " not found");
                           }
                           // Amounts are rounded to two places with Math.Round's default to-even
                           // rule, so 12.345 becomes 12.34 and 12.355 becomes 12.36.
                           decimal Lamt = Math.Round(Convert.ToDecimal(ccom[3]), 2);
                           myDt.Rows.Add(Convert.ToDateTime(LDate), Remarks, EmpID, Lamt);
                       }


                       tot++;
                   }

               }
               return myDt;
           }
           catch (Exception ex)
           {
               // At the time of a throw, tot counts only the lines already finished, so adding one
               // gives the 1-based number of the failing data line, not counting header lines. If
               // the third data line fails, tot goes from 2 to 3.
               tot++;
               cErrorFlag = true;
               cErrorLog = "Error in ReadCSV Line no =>" + tot + " ";
               cErrorLog += ex.Message;
               return null;
           }
           finally
           {
               if (sr != null)
               {
                   sr.Close();
               }
           }


       }

       /// <summary>
       /// Writes an XML file of one employee's credit card entries for a given status, with vStatus
       /// echoed as Mode. For each entry it records whether a file has been uploaded and, if so,
       /// the file's path. Returns true once the file is saved; on failure it returns false and
       /// sets cErrorLog.
       /// </summary>
       public bool GetEmpCreditCardData(string pFilePath, int vEmpId, int vStatus)
       {
           try
           {
               ClearErrors();
               DataTable ocTable = ocExpDB.GetCreditCardDataByEmpId(vEmpId, vStatus);
               if (ocTable == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               System.Xml.XmlDocument xd1 = new System.Xml.XmlDocument();
               System.Xml.XmlDeclaration docNode1 = xd1.CreateXmlDeclaration("1.0", "utf-8", null);
               xd1.AppendChild(docNode1);

               System.Xml.XmlElement root1 = xd1.CreateElement("Employees");
               xd1.AppendChild(root1);

               System.Xml.XmlElement nodeMode = xd1.CreateElement("Mode");
               nodeMode.InnerText = Convert.ToString(vStatus);
               root1.AppendChild(nodeMode);

               foreach (DataRow dr in ocTable.Rows)
               {
                   System.Xml.XmlElement nodeData = xd1.CreateElement("Data");
                   root1.AppendChild(nodeData);

                   int _Id = Convert.ToInt32(dr["Id"]);
                   string _Date = Convert.ToString(dr["Date"]);
                   string _Description = Convert.ToString(dr["Description"]);
                   decimal _Amount = Convert.ToDecimal(dr["Amount"]);
                   string _FileName = Convert.ToString(dr["FileName"]);
                   int _ExpFueId = Convert.ToInt32(dr["ExpFueId"]);



                   System.Xml.XmlElement nodeId = xd1.CreateElement("Id");
                   nodeId.InnerText = Convert.ToString(_Id);
                   nodeData.AppendChild(nodeId);

                   System.Xml.XmlElement nodeExpFueId = xd1.CreateElement("ExpFueId");
                   nodeExpFueId.InnerText = Convert.ToString(_ExpFueId);
                   nodeData.AppendChild(nodeExpFueId);

                   System.Xml.XmlElement nodeDate = xd1.CreateElement("Date");
                   // The stored date text is parsed with the current culture and written again day
                   // first, for example "05-03-2024".
                   nodeDate.InnerText = Convert.ToDateTime(_Date).ToString("dd-MM-yyyy");
                   nodeData.AppendChild(nodeDate);

                   System.Xml.XmlElement nodeDescription = xd1.CreateElement("Description");
                   nodeDescription.InnerText = _Description;
                   nodeData.AppendChild(nodeDescription);

                   System.Xml.XmlElement nodeAmount = xd1.CreateElement("Amount");
                   nodeAmount.InnerText = Convert.ToString(_Amount);
                   nodeData.AppendChild(nodeAmount);
                   // A non-empty FileName gives IsUpload "1" plus FileName and FileNamePath.
                   // Otherwise only IsUpload "0" is written, so readers must check IsUpload before
                   // looking for the path.
                   if (_FileName != "")
                   {
                       System.Xml.XmlElement nodeIsUpload = xd1.CreateElement("IsUpload");
                       nodeIsUpload.InnerText = "1";
                       nodeData.AppendChild(nodeIsUpload);

                       System.Xml.XmlElement nodeFileName = xd1.CreateElement("FileName");
                       nodeFileName.InnerText = _FileName;
                       nodeData.AppendChild(nodeFileName);

                       string vPath = ocCommon.GetFilePath("CreditCard/");

                       // The path is the credit card base path followed by account id, employee id
                       // and file name, joined with forward slashes. This follows the account then
                       // employee folder layout that UpdateFileName creates under its vFilePath.
                       vPath = vPath + cAccountId.ToString() + "/" + vEmpId.ToString() + "/" + _FileName;
                       System.Xml.XmlElement nodeFileNamePath = xd1.CreateElement("FileNamePath");
                       nodeFileNamePath.InnerText = vPath;
                       nodeData.AppendChild(nodeFileNamePath);

                   }
                   else
                   {
                       System.Xml.XmlElement nodeIsUpload = xd1.CreateElement("IsUpload");
                       nodeIsUpload.InnerText = "0";
                       nodeData.AppendChild(nodeIsUpload);
                   }
               }
               xd1.Save(pFilePath);
               return true;
           }

           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetEmpCreditCardData :" + ex.Message;
               return false;
           }
       }

       /// <summary>
       /// Copies an uploaded file from a temporary folder into vFilePath\account\employee and
       /// records the file name on the credit card master row. An empty vFile does nothing and
       /// returns true. Both the target and the source path must resolve inside their own folder,
       /// or the call fails with "Invalid file name".
       /// </summary>
       public bool UpdateFileName(string vFile, int pEmpId, string vTempPath, string vFilePath, int vCredCardMastId)
       {
           try
           {
               ClearErrors();
               if (vFile != "")
               {

                   string ext = System.IO.Path.GetExtension(vFile);
                   string path1 = vFilePath + cAccountId + "\\" + pEmpId;
                   // The employee folder is created before the name is checked, so it may exist
                   // even when the file is then rejected.
                   if (!Directory.Exists(path1))
                   {
                       System.IO.Directory.CreateDirectory(path1);
                   }

                   string path2 = path1 + "\\" + vFile;
                   string path3 = string.Empty;

                   // Stops names such as "..\\..\\x.pdf" that would resolve outside the employee
                   // folder.
                   if (!IsInsideFolder(path1, path2))
                   {
                       throw new Exception("Invalid file name");
                   }

                   if (vTempPath != "")
                   {
                       path3 = vTempPath + "\\" + vFile;
                       if (!IsInsideFolder(vTempPath, path3))
                       {
                           throw new Exception("Invalid file name");
                       }

                   }
                   // An existing target file is kept as it is and not replaced. The database name
                   // update below still runs in that case.
                   if (!System.IO.File.Exists(path2))
                   {
                       System.IO.File.Copy(path3, path2, true);
                   }


                   bool flag = ocExpDB.UpdateFileNameById(vCredCardMastId, vFile);
                   if (flag == false)
                   {
                       if (ocExpDB.ErrorFlag == true)
                       {
                           throw new Exception(ocExpDB.ErrorLog);
                       }
                   }
               }
               return true;
           }

           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "UpdateFileName :" + ex.Message;
               return false;
           }
       }

       /// <summary>
       /// Reports whether vPath resolves to a location under vFolder. Both paths are made absolute,
       /// and the folder gets exactly one trailing separator. For example, with folder "C:\\a", the
       /// path "C:\\ab\\x" fails because it does not start with "C:\\a\\". Letter case is ignored
       /// in the comparison.
       /// </summary>
       private static bool IsInsideFolder(string vFolder, string vPath)
       {
           string lBase = Path.GetFullPath(vFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
           return Path.GetFullPath(vPath).StartsWith(lBase, StringComparison.OrdinalIgnoreCase);
       }




       /// <summary>
       /// Writes one expense's header rows and fuel detail rows into an XML file, copying every
       /// column generically. Each detail row is enriched with its car's details. Returns true once
       /// the file is saved; on failure it returns false and sets cErrorLog.
       /// </summary>
       public bool GetFuelDetails(string pFilePath, int pExpId)
       {
           try
           {
               ClearErrors();
               DataTable ocTable = ocExpDB.GetExpDetails(pExpId);
               if (ocTable == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               // The detail table is fetched from the same ocExpDB, so its error state is checked
               // again right after this second call.
               DataTable ocTable1 = ocExpDB.GetFuelDetails(pExpId);
               if (ocTable1 == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               System.Xml.XmlDocument xd1 = new System.Xml.XmlDocument();
               System.Xml.XmlDeclaration docNode1 = xd1.CreateXmlDeclaration("1.0", "utf-8", null);
               xd1.AppendChild(docNode1);

               System.Xml.XmlProcessingInstruction pi = null;
               string piText = "type='text/xsl' href='TeamRequest.xslt'";
               pi = xd1.CreateProcessingInstruction("xml-stylesheet", piText);
               xd1.AppendChild(pi);

               System.Xml.XmlElement root1 = xd1.CreateElement("FuelData");
               xd1.AppendChild(root1);

               System.Xml.XmlElement nodeAccountId = xd1.CreateElement("AccountId");
               nodeAccountId.InnerText = cAccountId.ToString();
               root1.AppendChild(nodeAccountId);

               // The Fuels and FuelItemData wrappers are added only when their tables have rows,
               // so an empty result leaves just AccountId under the root.
               if (ocTable.Rows.Count > 0)
               {

                   System.Xml.XmlElement nodeFuels = xd1.CreateElement("Fuels");
                   root1.AppendChild(nodeFuels);

                   foreach (DataRow dr in ocTable.Rows)
                   {


                       System.Xml.XmlElement nodeFuel = xd1.CreateElement("Fuel");
                       nodeFuels.AppendChild(nodeFuel);


                       foreach (DataColumn dc in ocTable.Columns)
                       {
                           // Each column name becomes an element name, so every column must be a
                           // valid XML name or CreateElement throws. Null or empty values give
                           // empty elements, because DBNull converts to "".
                           System.Xml.XmlElement ColumnName = xd1.CreateElement(dc.ToString());
                           if (dr[dc].ToString() != "")
                           {
                               ColumnName.InnerText = dr[dc].ToString();
                           }
                           nodeFuel.AppendChild(ColumnName);
                       }
                   }
               }
               if (ocTable1.Rows.Count > 0)
               {
                   System.Xml.XmlElement nodeFuelItemData = xd1.CreateElement("FuelItemData");
                   root1.AppendChild(nodeFuelItemData);

                   foreach (DataRow dr in ocTable1.Rows)
                   {
                       System.Xml.XmlElement nodeFuelDetails = xd1.CreateElement("FuelDetails");
                       nodeFuelItemData.AppendChild(nodeFuelDetails);

                       // Every detail row must have a CarId that converts to an integer. That
                       // value drives the car lookup below.
                       int vCarId = Convert.ToInt32(dr["CarId"]);
                       foreach (DataColumn dc in ocTable1.Columns)
                       {
                           System.Xml.XmlElement ColumnName = xd1.CreateElement(dc.ToString());
                           if (dr[dc].ToString() != "")
                           {
                               ColumnName.InnerText = dr[dc].ToString();
                           }
                           nodeFuelDetails.AppendChild(ColumnName);
                       }

                       // One car lookup runs per detail row. If it returns several rows, each adds
                       // its own set of car elements to the same FuelDetails node.
                       DataTable ocCarData = ocExpDB.GetCarDetailByCarId(vCarId);
                       foreach (DataRow vCarIdRow in ocCarData.Rows)
                       {
                           System.Xml.XmlElement nodeCarReg = xd1.CreateElement("CarReg");
                           nodeCarReg.InnerText = Convert.ToString(vCarIdRow["CarReg"]);
                           nodeFuelDetails.AppendChild(nodeCarReg);

                           System.Xml.XmlElement nodeMakeModel = xd1.CreateElement("MakeModel");
                           nodeMakeModel.InnerText = Convert.ToString(vCarIdRow["MakeModel"]);
                           nodeFuelDetails.AppendChild(nodeMakeModel);

                           System.Xml.XmlElement nodeFuelTypeId = xd1.CreateElement("FuelTypeId");
                           nodeFuelTypeId.InnerText = Convert.ToString(vCarIdRow["FuelId"]);
                           nodeFuelDetails.AppendChild(nodeFuelTypeId);

                           System.Xml.XmlElement nodeFuelType = xd1.CreateElement("FuelType");
                           nodeFuelType.InnerText = Convert.ToString(vCarIdRow["FuelType"]);
                           nodeFuelDetails.AppendChild(nodeFuelType);

                           System.Xml.XmlElement nodeEngId = xd1.CreateElement("EngId");
                           nodeEngId.InnerText = Convert.ToString(vCarIdRow["EngId"]);
                           nodeFuelDetails.AppendChild(nodeEngId);

                           System.Xml.XmlElement nodeEngineSize = xd1.CreateElement("EngineSize");
                           nodeEngineSize.InnerText = Convert.ToString(vCarIdRow["EngineSize"]);
                           nodeFuelDetails.AppendChild(nodeEngineSize);

                       }
                   }
               }
               xd1.Save(pFilePath);
               return true;
           }

           catch (Exception ex)
           {
               cErrorFlag = true;
               cErrorLog = "GetFuelDetails :" + ex.Message;
               return false;
           }
       }

    }
}
