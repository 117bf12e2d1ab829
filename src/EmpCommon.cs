using System;
using System.Data;

namespace BeldeRix
{
    /// <summary>
    /// A business-layer wrapper over EmpCommonDBHelper. It turns the inner helper's failures into
    /// its own ErrorFlag and ErrorLog, prefixed with the method name and "#".
    /// </summary>
    public class EmpCommon
    {
        EmpCommonDBHelper ocEmpCommDBHelp;

        //Deffining a Class level error handle variable  
        bool cErrorFlag;
        string cErrorLog;
        private int cAccountId;


        /// <summary>
        ///  Constructor of the class
        /// </summary>
        /// <param name="AccountId"></param>
        public EmpCommon(int AccountId)
        {
            cAccountId = AccountId;
            ocEmpCommDBHelp = new EmpCommonDBHelper(AccountId);
        }


        //Method to ClearErrors in Class
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        //Property to hold the short description of the Error
        public bool ErrorFlag
        {
            get
            {
                return cErrorFlag;
            }
            set
            {
                cErrorFlag = value;
            }
        }

        //Property to hold the complete description of the Error
        public string ErrorLog
        {
            get
            {
                return cErrorLog;
            }
            set
            {
                cErrorLog = value;
            }
        }
       
        /* Method Name : GetEmpDetails
        * Description :to get the employee details
        * Parameter In : EmpID         Type : int
        * Parameter Out : EmpDetails   Type : DataTable
        * CreatedOn:  31-05-13
        */
        public DataTable GetEmpDetails(int vempid)
        {
            try
            {
                DataTable dt = ocEmpCommDBHelp.GetEmpDetails(vempid);

                if (dt == null)
                {
                    // The inner helper returns null only on failure, so rethrowing its ErrorLog
                    // carries the database error into this class's log.
                    throw new Exception(ocEmpCommDBHelp.ErrorLog);
                }
                return dt;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetEmpDetails# " + ex.Message;
                return null;
            }
        }

        /* Method Name : GetOldEmpCode
        * Description :to get the employee employee code
        * Parameter : EmpID         Type : int
        * CreatedOn:  31-05-13
        */
        public string GetOldEmpCode(int vEmpId)
        {
            //Declaring Variables
            string OldEmpCode;


            try
            {

                OldEmpCode = ocEmpCommDBHelp.GetOldEmpCodeFromEmpDeActiveChangeLog(vEmpId);

                // An empty or null result is an error only when the helper flagged one. Otherwise
                // the employee has no old code, and "0" is returned.
                if ((OldEmpCode == string.Empty) || (OldEmpCode == null))
                {
                    if (ocEmpCommDBHelp.ErrorFlag)
                        throw new Exception(ocEmpCommDBHelp.ErrorLog);
                    OldEmpCode = "0";
                }
                return OldEmpCode;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetOldEmpCode# " + ex.Message;
                // On failure the result is an empty string, which is never a valid result on
                // success, because the no-code case returns "0".
                return string.Empty;
            }


        }
    }
}
