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
       public bool GetBPNoReq(string pFilePath, int pstatus, int vUserId, string vGridMode)
       {
           try
           {
               ClearErrors();
               // A null table signals a data-layer failure, and its ErrorLog is passed on as the
               // reason.
               DataTable ocTable = ocExpDB.GetBPNoReq(vUserId);
               if (ocTable == null)
               {
                   throw (new Exception(ocExpDB.ErrorLog));
               } 
               int _totalRec = 0;
               DataRow[] ocExpRows = null;
               if (pstatus == 1)
               {
                   // The status is an int, so the filter text is always a plain number comparison.
                   // Every branch builds the same filter.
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
               _totalRec = ocExpRows.Length;


               // Any earlier output at this path is removed first, so a failure before Save leaves
               // no file rather than stale data.
               if (System.IO.File.Exists(pFilePath))
               {
                   System.IO.File.Delete(pFilePath);
               }
               System.Xml.XmlDocument xd1 = new System.Xml.XmlDocument();
               System.Xml.XmlDeclaration docNode1 = xd1.CreateXmlDeclaration("1.0", "utf-8", null);
               xd1.AppendChild(docNode1);

               System.Xml.XmlProcessingInstruction pi = null;
               // The stylesheet reference lets a browser opening the saved file render it through
               // TeamRequest.xslt.
               string piText = "type='text/xsl' href='TeamRequest.xslt'";
               pi = xd1.CreateProcessingInstruction("xml-stylesheet", piText);
               xd1.AppendChild(pi);

               System.Xml.XmlElement root1 = xd1.CreateElement("ExpenseFuels");
               xd1.AppendChild(root1);

               System.Xml.XmlElement root3 = xd1.CreateElement("TotalRec");
               root3.InnerText = Convert.ToString(_totalRec);
               root1.AppendChild(root3);

               XmlElement root2 = xd1.CreateElement("AccountId");
               root2.InnerText =cAccountId.ToString();
               root1.AppendChild(root2);

               XmlElement vRootGr = xd1.CreateElement("GridMode");
               vRootGr.InnerText = vGridMode;
               root1.AppendChild(vRootGr);

               // GridStatus is written only for 0, 1, 2 and 4. For any other status the element is
               // absent, and the stylesheet has to cope with that.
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


               if (ocExpRows.Length != 0)
               {

                   foreach (DataRow dr in ocExpRows)
                   {

                       System.Xml.XmlNode MasterName = xd1.CreateElement("ExpenseFuel");

                       root1.AppendChild(MasterName);
                       // Convert.ToInt32 throws on a DBNull column. One null id therefore fails
                       // the whole listing and makes the method return false.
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

                       XmlNode Id1 = xd1.CreateElement("EmpId");
                       Id1.InnerText = System.Convert.ToString(_EmpId);
                       MasterName.AppendChild(Id1);

                       XmlNode Id2 = xd1.CreateElement("EmpCode");
                       Id2.InnerText = System.Convert.ToString(_EmpCode);
                       MasterName.AppendChild(Id2);


                       XmlNode Id3 = xd1.CreateElement("FirstName");
                       Id3.InnerText = System.Convert.ToString(_FirstName);
                       MasterName.AppendChild(Id3);

                       XmlNode Id4 = xd1.CreateElement("LastName");
                       Id4.InnerText = System.Convert.ToString(_LastName);
                       MasterName.AppendChild(Id4);

                       XmlNode Id5 = xd1.CreateElement("ExPId");
                       Id5.InnerText = System.Convert.ToString(_ExpFuelId);
                       MasterName.AppendChild(Id5);


                       XmlNode Id6 = xd1.CreateElement("ExpReqId");
                       Id6.InnerText = System.Convert.ToString(_ExpFuelReqId);
                       MasterName.AppendChild(Id6);
                       XmlNode Id7 = xd1.CreateElement("ExpDate");
                       // Dates are written day-first, as "05-03-2024", whatever the server
                       // culture.
                       Id7.InnerText = System.Convert.ToDateTime(_ExpFuelDate).ToString("dd-MM-yyyy");
                       MasterName.AppendChild(Id7);
                       XmlNode Id8 = xd1.CreateElement("Status");
                       Id8.InnerText = _Status.ToString();
                       MasterName.AppendChild(Id8);

                       string _ReqTypeAdvFlag = "";

                       // Only request type 5 gets a label. Every other type produces an empty
                       // ReqType element.
                       if (_ReqType == 5)
                       {
                           _ReqTypeAdvFlag = "BP Number";
                       }

                       XmlNode Id9 = xd1.CreateElement("ReqType");
                       Id9.InnerText = System.Convert.ToString(_ReqTypeAdvFlag);
                       MasterName.AppendChild(Id9);
                       XmlNode Id10 = xd1.CreateElement("ExpFuelAmt");


                       // Amounts always carry two decimals, so 12.5 is written as "12.50".
                       Id10.InnerText = _ExpFuelAmt.ToString("0.00");
                       MasterName.AppendChild(Id10);


                       XmlNode Id11 = xd1.CreateElement("JobRoleId");
                       Id11.InnerText = System.Convert.ToString(_JobRoleId);
                       MasterName.AppendChild(Id11);

                       XmlNode Id12 = xd1.CreateElement("JobRoleName");
                       Id12.InnerText = System.Convert.ToString(_JobRoleName);
                       MasterName.AppendChild(Id12);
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


       public string GetExpApprovalFlag(int vEmpId, int vUserId, int vType)
       {
           try
           {
               int flag = 0;
               flag = ocExpDB.GetExpApprovalFlag(vEmpId, vUserId, vType);
               // Zero is both a valid flag and the failure value, so only ErrorFlag decides
               // whether it is an error.
               if (flag == 0)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }
               Dictionary<string, object> lDic = new Dictionary<string, object>();
               lDic.Add("Success", "1");
               // The flag goes out as a number. The error branch uses a string dictionary instead,
               // so "data" changes type with "Success".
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

       public string GetBPNEmpBankData(int vEmpId)
       {
           try
           {
               ClearErrors();
               DataTable oDT = ocExpDB.GetBPNEmpBankData(vEmpId);


               if (oDT == null)
               {
                   if (ocExpDB.ErrorFlag == true)
                   {
                       throw new Exception(ocExpDB.ErrorLog);
                   }
               }

               List<Dictionary<string, object>> lD = new List<Dictionary<string, object>>();

               // If oDT is null without ErrorFlag set, this loop throws, and the caller receives
               // Success "0".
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

               // "data" holds the rows as an already serialised JSON string, not as an array, so
               // clients must parse it a second time.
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

               // The rows are nested as a JSON string, the same as in GetBPNEmpBankData, so both
               // methods share one client-side parser.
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
       public string AddBPNumber(string pJson, int pUserId, int pEmpId)
       {
           try
           {
               int _retval = 0;

               // An empty request skips the insert and still answers Success "1" with data 0.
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
                   // -1 means the request was already handled. It is reported as Success "2", a
                   // third state alongside success and error.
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

       public string DeleteExpItemDetais(int vExpFueReqMastId, int vExpItmDetId)
       {
           try
           {
               ClearErrors();

               bool flag = ocExpDB.DeleleExpItemDetailsById(vExpFueReqMastId, vExpItmDetId);
               // A false result without ErrorFlag still reports success, so the caller cannot tell
               // whether a row was actually removed.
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

       public string UpdateExpItemDetFileName(int vExpItemDetId, string vFileName)
       {
           try
           {
               bool flag = ocExpDB.UpdateExpIteDetFileName(vExpItemDetId, vFileName);
               // Only a flagged data-layer error turns a false result into a failure response.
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



       public bool SaveFileData(string vFileName, int vUserId)
       {
           try
           {
               ClearErrors();
               DataTable myTable = ReadCSV(vFileName);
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
                       string vDate = Convert.ToString(dr["Date"]);
                       string vDesc = Convert.ToString(dr["Description"]);
                       int vEmpId = Convert.ToInt32(dr["EmpId"]);
                       decimal vAmount = Convert.ToDecimal(dr["Amount"]);

                       // Each CSV row is written with its own call, and the first failing row
                       // stops the loop with an exception.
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

       public DataTable ReadCSV(string vFileName)
       {
           int tot = 0;
           StreamReader sr = null;
           try
           {


               DataTable myDt = new DataTable();
               DataColumn dc = null;

               dc = myDt.Columns.Add("Date");
               dc = myDt.Columns.Add("Description");
               dc = myDt.Columns.Add("EmpId");
               dc = myDt.Columns.Add("Amount");




               string sLine = string.Empty;
               sr = new StreamReader(vFileName);
               while (!sr.EndOfStream)
               {

                   sLine = sr.ReadLine();
                   // Only a header that exactly matches this text is skipped. A header with
                   // different spacing or casing is parsed as data and fails on the Date
                   // conversion.
                   if (sLine != "EmpCode,Date,Description,TransactionAmount")
                   {
                       // Fields are split on every comma with no quoting, so a description that
                       // contains a comma shifts the amount into the wrong column. A line with
                       // fewer than four fields throws, and the whole read fails.
                       string[] ccom = sLine.Split(',');

                       string EmpCode = Convert.ToString(ccom[0]);
                       string LDate = Convert.ToString(ccom[1]);
                       string Remarks = Convert.ToString(ccom[2]);
                       string LAmount = Convert.ToString(ccom[3]);
                       // Lines with an empty employee code are skipped without error but still
                       // count toward tot, so reported line numbers stay aligned with the file.
                       if (EmpCode != "")
                       {
                           int EmpID = ocExpDB.GetEmpId(EmpCode);
                           if (EmpID == 0)
                           {
                               if (ocExpDB.ErrorFlag == true)
                               {
                                   throw new Exception(ocExpDB.ErrorLog);
                               }
                               throw new Exception("Employee code " + EmpCode + " not found");
                           }
                           // Decimal rounding here is to even, so 12.345 becomes 12.34 and 12.355
                           // becomes 12.36.
                           decimal Lamt = Math.Round(Convert.ToDecimal(ccom[3]), 2);
                           // The columns are untyped, so the DateTime is stored as text in the
                           // current culture. SaveFileData parses that text back with
                           // Convert.ToDateTime, so both steps must run under the same culture.
                           myDt.Rows.Add(Convert.ToDateTime(LDate), Remarks, EmpID, Lamt);
                       }


                       tot++;
                   }

               }
               return myDt;
           }
           catch (Exception ex)
           {
               // tot counts the data lines that completed, so the increment gives the 1-based
               // position of the failing data line, header excluded. A failure on the third data
               // line reports 3.
               tot++;
               cErrorFlag = true;
               cErrorLog = "Error in ReadCSV Line no =>" + tot + " ";
               cErrorLog += ex.Message;
               // On any failure the caller gets null, and the reason is in ErrorLog; no partial
               // table is returned.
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

               // Mode echoes the requested status so the display can choose its layout.
               System.Xml.XmlElement root7 = xd1.CreateElement("Mode");
               root7.InnerText = Convert.ToString(vStatus);
               root1.AppendChild(root7);

               foreach (DataRow dr in ocTable.Rows)
               {
                   System.Xml.XmlElement root2 = xd1.CreateElement("Data");
                   root1.AppendChild(root2);

                   int _Id = Convert.ToInt32(dr["Id"]);
                   string _Date = Convert.ToString(dr["Date"]);
                   string _Description = Convert.ToString(dr["Description"]);
                   decimal _Amount = Convert.ToDecimal(dr["Amount"]);
                   string _FileName = Convert.ToString(dr["FileName"]);
                   int _ExpFueId = Convert.ToInt32(dr["ExpFueId"]);



                   System.Xml.XmlElement root3 = xd1.CreateElement("Id");
                   root3.InnerText = Convert.ToString(_Id);
                   root2.AppendChild(root3);

                   System.Xml.XmlElement root9 = xd1.CreateElement("ExpFueId");
                   root9.InnerText = Convert.ToString(_ExpFueId);
                   root2.AppendChild(root9);

                   System.Xml.XmlElement root4 = xd1.CreateElement("Date");
                   // The stored date is parsed in the current culture and rewritten as
                   // day-month-year.
                   root4.InnerText = Convert.ToDateTime(_Date).ToString("dd-MM-yyyy");
                   root2.AppendChild(root4);

                   System.Xml.XmlElement root5 = xd1.CreateElement("Description");
                   root5.InnerText = Convert.ToString(_Description);
                   root2.AppendChild(root5);

                   System.Xml.XmlElement root6 = xd1.CreateElement("Amount");
                   // Convert.ToString on a decimal uses the current culture, so the decimal
                   // separator depends on the server settings.
                   root6.InnerText = Convert.ToString(_Amount);
                   root2.AppendChild(root6);
                   // IsUpload is 1 exactly when a file name is stored. FileName and FileNamePath
                   // are present only in that case.
                   if (_FileName != "")
                   {
                       System.Xml.XmlElement root8 = xd1.CreateElement("IsUpload");
                       root8.InnerText = Convert.ToString(1);
                       root2.AppendChild(root8);

                       System.Xml.XmlElement root10 = xd1.CreateElement("FileName");
                       root10.InnerText = Convert.ToString(_FileName);
                       root2.AppendChild(root10);

                       string vPath = ocCommon.GetFilePath("CreditCard/");

                       // This forward-slash path mirrors the account/employee folder layout
                       // written by UpdateFileName. For account 3 and employee 42 it gives
                       // CreditCard/3/42/receipt.pdf after the base path.
                       vPath = vPath + cAccountId.ToString() + "/" + vEmpId.ToString() + "/" + _FileName;
                       System.Xml.XmlElement root11 = xd1.CreateElement("FileNamePath");
                       root11.InnerText = Convert.ToString(vPath);
                       root2.AppendChild(root11);

                   }
                   else
                   {
                       System.Xml.XmlElement root8 = xd1.CreateElement("IsUpload");
                       root8.InnerText = Convert.ToString(0);
                       root2.AppendChild(root8);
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

       public bool UpdateFileName(string vFile, int pEmpId, string vTempPath, string vFilePath, int vCredCardMastId)
       {
           try
           {
               ClearErrors();
               if (vFile != "")
               {

                   string ext = System.IO.Path.GetExtension(vFile);
                   // Files are filed as base\account\employee\file. vFilePath is joined without a
                   // separator, so it must already end with one.
                   string path1 = vFilePath + cAccountId + "\\" + pEmpId;
                   if (!Directory.Exists(path1))
                   {
                       System.IO.Directory.CreateDirectory(path1);
                   }

                   string path2 = path1 + "\\" + vFile;
                   string path3 = string.Empty;

                   // A file name such as "..\..\x.pdf" resolves outside the employee folder and is
                   // rejected here, before anything is copied or recorded.
                   if (!IsInsideFolder(path1, path2))
                   {
                       throw new Exception("Invalid file name");
                   }

                   // An empty vTempPath leaves path3 empty, so the copy source comes only from a
                   // non-empty temp folder.
                   if (vTempPath != "")
                   {
                       path3 = vTempPath + "\\" + vFile;
                       if (!IsInsideFolder(vTempPath, path3))
                       {
                           throw new Exception("Invalid file name");
                       }

                   }
                   // A file already in the employee folder is left as it is and not copied again.
                   // The overwrite flag only matters if the file appears between this check and
                   // the copy.
                   if (!System.IO.File.Exists(path2))
                   {
                       System.IO.File.Copy(path3, path2, true);
                   }


                   // The database row is updated with the bare file name, not the full path.
                   // Readers rebuild the path from the account and employee ids.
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
       /// The separator appended to the base stops a sibling folder sharing a name prefix from
       /// passing. With base "C:\Files\12", the path "C:\Files\123\a.pdf" is rejected because it
       /// does not start with "C:\Files\12\". GetFullPath resolves ".." segments before the
       /// comparison. The comparison is ordinal and ignores case, matching Windows paths.
       /// </summary>
       private static bool IsInsideFolder(string vFolder, string vPath)
       {
           string lBase = Path.GetFullPath(vFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
           return Path.GetFullPath(vPath).StartsWith(lBase, StringComparison.OrdinalIgnoreCase);
       }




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

               System.Xml.XmlElement root4 = xd1.CreateElement("AccountId");
               root4.InnerText = cAccountId.ToString();
               root1.AppendChild(root4);

               // The Fuels and FuelItemData wrappers are omitted entirely when their tables are
               // empty, not written empty.
               if (ocTable.Rows.Count > 0)
               {

                   System.Xml.XmlElement root2 = xd1.CreateElement("Fuels");
                   root1.AppendChild(root2);

                   foreach (DataRow dr in ocTable.Rows)
                   {


                       System.Xml.XmlElement root5 = xd1.CreateElement("Fuel");
                       root2.AppendChild(root5);


                       foreach (DataColumn dc in ocTable.Columns)
                       {
                           // Element names come straight from the column names, so every column
                           // must be a valid XML name or CreateElement throws.
                           System.Xml.XmlElement file2 = xd1.CreateElement(dc.ToString());
                           // Null and empty values both produce an empty element, so the same set
                           // of child elements appears on every row.
                           if (dr[dc].ToString() != "")
                           {
                               file2.InnerText = dr[dc].ToString();
                           }
                           root5.AppendChild(file2);
                       }
                   }
               }
               if (ocTable1.Rows.Count > 0)
               {
                   System.Xml.XmlElement root3 = xd1.CreateElement("FuelItemData");
                   root1.AppendChild(root3);

                   foreach (DataRow dr in ocTable1.Rows)
                   {
                       System.Xml.XmlElement root6 = xd1.CreateElement("FuelDetails");
                       root3.AppendChild(root6);

                       int vCarId = Convert.ToInt32(dr["CarId"]);
                       foreach (DataColumn dc in ocTable1.Columns)
                       {
                           System.Xml.XmlElement file2 = xd1.CreateElement(dc.ToString());
                           if (dr[dc].ToString() != "")
                           {
                               file2.InnerText = dr[dc].ToString();
                           }
                           root6.AppendChild(file2);
                       }

                       // The car lookup runs once per item row. Several car rows append repeated
                       // CarReg…EngineSize groups under the same item.
                       DataTable ocCarData = ocExpDB.GetCarDetailByCarId(vCarId);
                       foreach (DataRow vCarIdRow in ocCarData.Rows)
                       {
                           System.Xml.XmlElement root7 = xd1.CreateElement("CarReg");
                           root7.InnerText = Convert.ToString(vCarIdRow["CarReg"]);
                           root6.AppendChild(root7);

                           System.Xml.XmlElement root8 = xd1.CreateElement("MakeModel");
                           root8.InnerText = Convert.ToString(vCarIdRow["MakeModel"]);
                           root6.AppendChild(root8);

                           System.Xml.XmlElement root9 = xd1.CreateElement("FuelTypeId");
                           // The car's FuelId column is published under the name FuelTypeId.
                           root9.InnerText = Convert.ToString(vCarIdRow["FuelId"]);
                           root6.AppendChild(root9);

                           System.Xml.XmlElement root10 = xd1.CreateElement("FuelType");
                           root10.InnerText = Convert.ToString(vCarIdRow["FuelType"]);
                           root6.AppendChild(root10);

                           System.Xml.XmlElement root11 = xd1.CreateElement("EngId");
                           root11.InnerText = Convert.ToString(vCarIdRow["EngId"]);
                           root6.AppendChild(root11);

                           System.Xml.XmlElement root12 = xd1.CreateElement("EngineSize");
                           root12.InnerText = Convert.ToString(vCarIdRow["EngineSize"]);
                           root6.AppendChild(root12);

                       }
                   }
               }
               xd1.Save(pFilePath);
               return true;
           }

           catch (Exception ex)
           {
               // Each method prefixes its name to ErrorLog, so a logged message shows which step
               // failed.
               cErrorFlag = true;
               cErrorLog = "GetFuelDetails :" + ex.Message;
               return false;
           }
       }

    }
}
