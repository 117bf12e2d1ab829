/*
 * Builds an XML fragment for one employee of the account given to the constructor. The fragment is
 * a Data root holding Width, AccountId and Mode, a Header with one child per column of the
 * employee's detail rows, and an IsShowBtn value worked out from employee status and account id.
 * The caller's XmlDocument only creates the nodes; the returned root is not appended to it.
 * Failures return null and leave the message in this class's own ErrorLog.
 */
using System;
using System.Data;
using System.Xml;
using Common;

namespace BeldeRix
{
    /// <summary>
    /// This class generates Generates XML Document.
    /// </summary>
    public class GenEmployeeXML
    {
        private int cAccountId;
        private EmpCommon ocEmpCommon = null;
        private clsComman ocCommon = null;
        #region Error Handling
        private bool cErrorFlag = false;
        private string cErrorLog = string.Empty;
        #endregion
        #region "Constructor & Destructor"
        /// <summary>
        /// Both helpers are built with the same account id that is written into AccountId and used
        /// in image paths.
        /// </summary>
        public GenEmployeeXML(int AccountId)
        {
            cAccountId = AccountId;
            ocEmpCommon = new EmpCommon(AccountId);
            ocCommon = new clsComman(AccountId);
        }

        #region Error Handling
        /// <summary>
        /// ClearErrors
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = String.Empty;
        }
        /// <summary>
        /// ErrorFlag
        /// </summary>
        public Boolean ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }
        /// <summary>
        /// ErrorLog
        /// </summary>
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }
        #endregion

        #endregion
        /// <summary>
        /// Function to load employee XML.
        /// </summary>
        public XmlElement GetEmpHeaderElement(int pEmpId, ref XmlDocument xDoc, int pWidth, string pTabMode)
        {
            // Element order under Data is Width, AccountId, Mode, Header, IsShowBtn. The Header
            // children are filled in before IsShowBtn is appended.
            try
            {
                XmlElement root = xDoc.CreateElement("Data");

                XmlElement elementWidth = xDoc.CreateElement("Width");
                elementWidth.InnerText = pWidth.ToString();
                root.AppendChild(elementWidth);

                XmlElement elementAccountId = xDoc.CreateElement("AccountId");
                elementAccountId.InnerText = cAccountId.ToString();
                root.AppendChild(elementAccountId);

                XmlElement elementMode = xDoc.CreateElement("Mode");
                elementMode.InnerText = pTabMode.ToString();
                root.AppendChild(elementMode);

                XmlElement header = xDoc.CreateElement("Header");
                root.AppendChild(header);
                // Stays -1 when no detail row exists, which sends the button logic to "0".
                int intEmpStatus = -1;
                
                DataTable dtHeader = ocEmpCommon.GetEmpDetails(pEmpId);
                if (dtHeader == null)
                {
                    throw new Exception(ocEmpCommon.ErrorLog);
                }
                
                if (dtHeader.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtHeader.Rows)
                    {
                        // Status is read before the column loop, so the EmpCode rule below holds
                        // whatever the column order. With several rows, the last row's status
                        // decides IsShowBtn.
                        intEmpStatus = Convert.ToInt32(dr["EmpStatus"]);
                        foreach (DataColumn column in dtHeader.Columns)
                        {
                            // Each child element is named after its column; CreateElement throws
                            // on a name that is not valid XML, and the catch returns null.
                            XmlElement xElement = xDoc.CreateElement(column.ToString());
                            if (column.ColumnName == "EmpImg")
                            {
                                if (dr[column].ToString() != "")
                                {
                                    // Example: account 10, employee 5 and file "a.jpg" give
                                    // GetURL() + "/UserFiles//10//5//a.jpg".
                                    xElement.InnerText = ocCommon.GetURL() + "/UserFiles//" + cAccountId + "//" + pEmpId + "//" + dr[column].ToString();
                                }
                            }
                            else
                            {
                                // Empty values and the literal "01-01-1900" still produce an
                                // element, but it stays empty.
                                if (dr[column].ToString() != "" && dr[column].ToString() != "01-01-1900")
                                {
                                    if (column.ColumnName == "EmpCode" && intEmpStatus == 0)
                                    {
                                        // For status 0, EmpCode is replaced by GetOldEmpCode; when
                                        // that returns nothing without an error, "0" is used.
                                        string strOldEmpCode = ocEmpCommon.GetOldEmpCode(pEmpId);
                                        if (strOldEmpCode == string.Empty || strOldEmpCode == null)
                                        {
                                            if (ocEmpCommon.ErrorFlag) throw new Exception(ocEmpCommon.ErrorLog);
                                            strOldEmpCode = "0";
                                        }
                                        xElement.InnerText = strOldEmpCode;
                                    }
                                    else
                                    {
                                        xElement.InnerText = dr[column].ToString();
                                    }
                                }
                            }
                            header.AppendChild(xElement);
                        }
                    }
                }
                else
                {
                    // With no detail row, Header holds only an EmpId element.
                    XmlElement xElement = xDoc.CreateElement("EmpId");
                    xElement.InnerText = pEmpId.ToString();
                    header.AppendChild(xElement);
                }
                XmlElement eIsShowBtn = xDoc.CreateElement("IsShowBtn");
                root.AppendChild(eIsShowBtn);
                // Status 1 or 7 gives "1". Status 0 gives "1" only for account ids 253, 153 or
                // 2530, and "0" otherwise. Any other status, including -1, gives "0".
                if (intEmpStatus == 1 || intEmpStatus == 7)
                {
                    eIsShowBtn.InnerText = "1";
                }
                else
                {
                    if (intEmpStatus == 0)
                    {
                        if (!(cAccountId != 253 && cAccountId != 153) || cAccountId==2530)
                        {
                            eIsShowBtn.InnerText = "1";
                        }
                        else
                        {
                            eIsShowBtn.InnerText = "0";
                        }
                    }
                    else
                    {
                        eIsShowBtn.InnerText = "0";
                    }
                }

                return root;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpHeaderElement# " + ex.Message;
                return null;
            }
        }
    }
}
