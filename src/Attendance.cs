/*
 * Works out the break minutes to count against one employee on one date. GetEmpBreakHoursByDate
 * loads that day's register row and shift time records, the birth date, three account flags and
 * the age-banded break rules. For each shift record not named "Variable", it picks an unpaid-break
 * allowance, sums the recorded breaks, and adds the larger of the two to the day's total. Each
 * failed helper call is rethrown as an exception carrying the helper's ErrorLog. A single catch
 * turns every such failure into ErrorFlag, ErrorLog and a return of 0.
 */
#region

using System;
using System.Data;

#endregion

namespace BeldeRix
{
    public class Attendance
    {
        /// <summary>
        /// Holds its own error state, read immediately after each call because the next call clears
        /// it.
        /// </summary>
        private AttDBHelper objAttDataHelp;
        private bool vErrorFlag;
        private string vErrorLog;

        /// <summary>
        /// Supplies the break rules table with its age and worked-time bands.
        /// </summary>
        KZShift.Shift objKdb = null;

        private int vAccountId = 0;

        public Attendance(int AccountId)
        {
            vAccountId = AccountId;
            objAttDataHelp = new AttDBHelper(vAccountId);
            objKdb = new KZShift.Shift(AccountId);
        }

        public void ClearErrors()
        {
            this.vErrorFlag = false;
            this.vErrorLog = string.Empty;
        }
        public bool ErrorFlag
        {
            get
            {
                return this.vErrorFlag;
            }
            set
            {
                this.vErrorFlag = value;
            }
        }
        public string ErrorLog
        {
            get
            {
                return this.vErrorLog;
            }
            set
            {
                this.vErrorLog = value;
            }
        }


        /// <summary>
        /// Returns the total break minutes for the employee on vNewFromDate. The vAccountId
        /// parameter hides the field of the same name, so the account-specific branches below
        /// follow the argument, while the helpers still query the account given to the constructor.
        /// </summary>
        public int GetEmpBreakHoursByDate(int vAccountId, int vEmpId, DateTime vNewFromDate, int vEmpBranch)
        {
            try
            {
                int intChkDb = 0;
                string vEmpXML;

                // A one-element XML list, reused for both table queries below.
                vEmpXML = "<Emp>"; 
                vEmpXML = vEmpXML + "<id>" + Convert.ToString(vEmpId) + "</id>"; 
                vEmpXML = vEmpXML + "</Emp>";

                DataTable dtEmpDataSet = new DataTable();
                DataTable dtShiftTraceMst = new DataTable();
                DataTable dtShiftTraceDet = new DataTable();


                if (intChkDb == 0)
                {
                    // Passing the same date as start and end limits both queries to a single day.
                    dtEmpDataSet = objAttDataHelp.AttendanceRegisterDataEmpXML(
                    vNewFromDate, vNewFromDate,
                    vEmpXML
                    );
                    // Null is the helper's failure signal; its ErrorLog is rethrown so the outer
                    // catch records it with this method's prefix.
                    if (dtEmpDataSet == null)
                    {
                        throw new Exception(objAttDataHelp.ErrorLog);
                    }

                
                    dtShiftTraceMst = objAttDataHelp.GetShiftTimeRecordData(
                    vNewFromDate, vNewFromDate,
                    vEmpXML);
                    if (dtShiftTraceMst == null)
                    {
                        throw new Exception(objAttDataHelp.ErrorLog);
                    }
                }
                string strMsg = "";

                DateTime vDefaultDt = new DateTime(1900, 01, 01, 00, 00, 00);                
                DateTime vEmpDob = objAttDataHelp.GetDOBUsingEmpId(vEmpId);
                // The 1900-01-01 date alone is not treated as failure; only the helper's ErrorFlag
                // makes it one.
                if (vEmpDob.Date == vDefaultDt.Date)
                {
                    if (objAttDataHelp.ErrorFlag)
                    {
                        throw new Exception(objAttDataHelp.ErrorLog);
                    }
                }

                int intVisibilityStatus = 0;
                
                    // When the status is 0 and no error is set, the employee's shift names are
                    // blanked below for account 232.
                    intVisibilityStatus = objAttDataHelp.CheckVisibilityStatus(vEmpBranch);

                    if (intVisibilityStatus == 0)
                    {
                        if (objAttDataHelp.ErrorFlag)
                        {
                            throw new Exception(objAttDataHelp.ErrorLog);
                        }
                    }

                    int intManBreakFlag = 0;
                
                    // A 0 without an error means manual break minutes are not used, and rule
                    // allowances apply instead.
                    intManBreakFlag = objAttDataHelp.GetMBreakFlag();

                    if (intManBreakFlag == 0)
                    {
                        if (objAttDataHelp.ErrorFlag)
                        {
                            throw new Exception(objAttDataHelp.ErrorLog);
                        }
                    }

                
                    // A 0 with ErrorFlag set is a failure; a plain 0 is a real flag value.
                    int intHolShowFlag = objAttDataHelp.GetHolidayShowFlag();

                    if (intHolShowFlag == 0)
                    {
                        if (objAttDataHelp.ErrorFlag)
                        {
                            throw new Exception(objAttDataHelp.ErrorLog);
                        }
                    }
                
                // The break rules are loaded once and filtered per shift record below.
                DataTable dtBreackRules = objKdb.GetBreakRulesWithAgeGroup();
                if (dtBreackRules == null)
                {
                    throw new Exception(objKdb.ErrorLog);
                }

                string AttStatus = string.Empty;

                // The date string is converted for comparison with the DateTime column. With
                // several matches the last row's status wins, and with none AttStatus stays empty.
                DataRow[] drEmpDataSet = dtEmpDataSet.Select("EmpId='" + vEmpId + "' And Attendance_Date='" + vNewFromDate.ToString("yyyy-MM-dd") + "'");
                foreach (DataRow dr in drEmpDataSet)
                {
                    AttStatus = dr["AttStatus"].ToString();
                }
                // Matches the register's day in the same way as above; every matching shift record
                // is processed in the loop below.
                DataRow[] drShiftTraceMst = dtShiftTraceMst.Select("EmpId='" + vEmpId + "' And TRDate='" + vNewFromDate.ToString("yyyy-MM-dd") + "'");
                double vTotHours = 0;
                int Flag = 0;
                int vCurTotalBreakHrs = 0;
                int vAge = 0;
                DateTime vDefaultDt1 = new DateTime(1900, 01, 01, 00, 00, 00);
                vEmpDob = objAttDataHelp.GetDOBUsingEmpId(vEmpId);

                        // When the birth date is the 1900-01-01 value and no error is set, vAge
                        // stays 0, so only rules whose age band includes 0 can match.
                        if (vEmpDob.Date == vDefaultDt1.Date)
                        {
                            if (objAttDataHelp.ErrorFlag)
                            {
                                throw new Exception(objAttDataHelp.ErrorLog);
                            }
                        }
                        else
                        {
                            // Age is measured on the date being calculated. On the
                            // birthday itself, one day is added so the floor reaches the new year.
                            // For example, 7305 days / 365.25 = 20.0, but 7304 days / 365.25 =
                            // 19.997 floors to 19.
                            if (vNewFromDate.ToString("dd-MM") ==
                                vEmpDob.ToString("dd-MM"))
                            {
                                vAge =
                                    Convert.ToInt32(
                                        Math.Floor(
                                            ((vNewFromDate.Subtract(vEmpDob).TotalDays)
                                             + 1) /
                                            365.25));
                            }
                            else
                            {
                                // On other days the plain floor applies; for example, 7670 days /
                                // 365.25 = 20.999 floors to 20.
                                vAge =
                                    Convert.ToInt32(
                                        Math.Floor(vNewFromDate.Subtract(vEmpDob).TotalDays /
                                                   365.25));
                            }
                        }

                    int _CountRecord = 0;
                    // With no shift records the total stays 0.
                    if (drShiftTraceMst.Length != 0)
                    {
                        foreach (DataRow drcur in drShiftTraceMst)
                        {
                            _CountRecord = _CountRecord + 1;
                            // Rounded times pass through a seconds-precision string, so any
                            // fraction of a second is dropped; missing ones arrive as the
                            // 1900-01-01 value.
                            DateTime vInTime = Convert.ToDateTime(
                                       Convert.ToDateTime(drcur["RInTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
                            DateTime vOutTime = Convert.ToDateTime(
                                       Convert.ToDateTime(drcur["ROutTime"]).ToString("yyyy/MM/dd HH:mm:ss"));

                            int vShiftTrId = Convert.ToInt32(drcur["TRId"]);
                            string vShiftName = drcur["ShiftName"].ToString();

                            int vShiftId = Convert.ToInt32(drcur["ShiftId"]);

                            // For this account, a visibility status of 0 blanks the shift name, so
                            // the "Variable" skip below never applies to its records.
                            if (vAccountId == 232)
                            {
                                if (intVisibilityStatus == 0)
                                {
                                    vShiftName = "";
                                }
                            }

                            // Records whose shift name is exactly "Variable" are skipped and add
                            // nothing to the total.
                            if (vShiftName != "Variable")
                            {
                                Flag = 1;

                                DataTable dtShiftMstWithJr = new DataTable();
                                // Account 232 looks up job role by employee alone; all other
                                // accounts narrow the lookup by shift and day.
                                if (vAccountId == 232)
                                {
                                    dtShiftMstWithJr = objAttDataHelp.GetEmpJrIgnorBrStatus(vEmpId);
                                    if (dtShiftMstWithJr == null)
                                    {
                                        throw new Exception(objAttDataHelp.ErrorLog);
                                    }
                                }
                                else 
                                { 
                                    dtShiftMstWithJr = objAttDataHelp.GetJobRoleEmpIdShId(vEmpId, vShiftId, vNewFromDate.Date);
                                    if (dtShiftMstWithJr == null)
                                    {
                                        throw new Exception(objAttDataHelp.ErrorLog);
                                    }
                                }
                                int IgnorBreak = 0;
                                int JobRoleId = 0;

                                // The last row wins. With no rows IgnorBreak stays 0, which means
                                // breaks are deducted.
                                if (dtShiftMstWithJr.Rows.Count > 0)
                                {
                                    foreach (DataRow dtr in dtShiftMstWithJr.Rows)
                                    {
                                        JobRoleId = Convert.ToInt32(dtr["JobRoleId"]);
                                        IgnorBreak = Convert.ToInt32(dtr["IgnorBreak"]);
                                    }
                                }
                                int vMBreakmin = 0;
                                // Manual minutes are fetched only when the account flag is 1; a 0
                                // result is treated as a failure only when ErrorFlag is set.
                                if (intManBreakFlag == 1)
                                {
                                    vMBreakmin = objAttDataHelp.GetManualBreak(vEmpId, vShiftId, vNewFromDate.Date);

                                    if (vMBreakmin == 0)
                                    {
                                        if (objAttDataHelp.ErrorFlag)
                                        {
                                            throw new Exception(objAttDataHelp.ErrorLog);
                                        }
                                    }
                                }
                                int vWorkedMin = 0;
                                // Worked minutes are counted only when both rounded times exist.
                                // Otherwise vWorkedMin stays 0, and only rules covering 0 hours can
                                // match.
                                if (vInTime.ToString("yyyy/MM/dd HH:mm:ss") != "1900/01/01 00:00:00" & vOutTime.ToString("yyyy/MM/dd HH:mm:ss") != "1900/01/01 00:00:00")
                                {
                                    vWorkedMin = CalculateInOutTime(vInTime, vOutTime);
                                }

                                // Worked minutes are compared against the FromEmpHours and
                                // ToEmpHours columns. For example, age 20 with 480 minutes gives
                                // "FromAge <= 20 and ToAge >=20 and FromEmpHours <=480 and
                                // ToEmpHours >=480".
                                string vFilterExpression = string.Format("FromAge <= {0} and ToAge >={0} and FromEmpHours <={1} and ToEmpHours >={1}", vAge, vWorkedMin);
                                DataRow[] drBreackRules = dtBreackRules.Select(vFilterExpression);

                                int vUnPaid = 0;
                                // With several matching rules the last one's UnPaid wins; with
                                // none the allowance is 0.
                                if (drBreackRules.Length != 0)
                                {
                                    foreach (DataRow dr in drBreackRules)
                                    {
                                        vUnPaid = Convert.ToInt32(dr["UnPaid"].ToString());
                                    }
                                }

                                // With the manual flag on, the manual minutes replace any rule
                                // allowance, even when they are 0.
                                if (intManBreakFlag == 1)
                                {
                                    vUnPaid = vMBreakmin;
                                }

                                DataTable dtBrRecord = objAttDataHelp.GetBrTRByShTr(vShiftTrId);
                                if (dtBrRecord == null)
                                {
                                    throw new Exception(objAttDataHelp.ErrorLog);
                                }

                                int vCurBrTime = 0;
                                // A break whose out time is later than its in time is taken to end
                                // the next day. For example, out at 23:50 and in at 00:20 on the
                                // same date becomes 30 minutes.
                                foreach (DataRow drbr in dtBrRecord.Rows)
                                {
                                    DateTime vBOutTime = Convert.ToDateTime(drbr["BOutTime"]);
                                    DateTime vBInTime = Convert.ToDateTime(drbr["BInTime"]);
                                    if (vBOutTime > vBInTime)
                                    {
                                        vBInTime = vBInTime.AddDays(1);
                                    }
                                    vCurBrTime = vCurBrTime + CalculateInOutTime(vBOutTime, vBInTime);
                                }

                                // The listed accounts honour the job role's IgnorBreak flag; every
                                // other account falls to the default branch, which always deducts.
                                switch (vAccountId)
                                {
                                    case 250:
                                    case 2500:
                                    case 253:
                                    case 2530:
                                    case 232:
                                    case 260:
                                    case 266:

                                 // Worked minutes lose the larger of the recorded breaks and the
                                 // allowance, and only when they are nonzero. For example, 480
                                 // worked with 30 allowed and 20 recorded gives 450; with 45
                                 // recorded it gives 435.
                                 if (IgnorBreak == 0)
                                {
                                    if (vUnPaid != 0)
                                    {
                                        if (vCurBrTime < vUnPaid)
                                        {
                                            if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vUnPaid; }
                                        }
                                        else
                                        {
                                            if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vCurBrTime; }
                                        }
                                    }
                                    else
                                    {
                                            if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vCurBrTime; }
                                    }
                                }
                                else
                                {
                                    // Zeroing both values means this record adds nothing to the
                                    // break total below.
                                    vCurBrTime = 0;
                                    vUnPaid = 0;
                                }
                                        break;
                                        default:
                                        {
                                            // Same deduction as above, without the IgnorBreak
                                            // check.
                                            if (vUnPaid != 0)
                                            {
                                                if (vCurBrTime < vUnPaid)
                                                {
                                                    if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vUnPaid; }
                                                }
                                                else
                                                {
                                                    if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vCurBrTime; }
                                                }
                                            }
                                            else
                                            {
                                                if (vWorkedMin != 0) { vWorkedMin = vWorkedMin - vCurBrTime; }
                                            }
                                            break;
                                        }
                               }
                                 vTotHours = vTotHours + vWorkedMin;
                                // Adds the larger of recorded and allowed minutes. For example, 20
                                // recorded against 30 allowed adds 30, while 45 recorded adds 45.
                                if (vCurBrTime < vUnPaid)
                                {
                                    vCurTotalBreakHrs = vCurTotalBreakHrs + vUnPaid;
                                }
                                else
                                {
                                    vCurTotalBreakHrs = vCurTotalBreakHrs + vCurBrTime;
                                }

                            }
                    }

                    }
                    if (AttStatus == "POH")
                    {
                        if (intHolShowFlag == 1)
                        {
                            strMsg = GetHHmmStringFromMin(vCurTotalBreakHrs);
                        }
                        else
                        {
                            strMsg = GetHHmmStringFromMin(0);
                        }
                    }
                    else
                    {
                        strMsg = GetHHmmStringFromMin(vCurTotalBreakHrs);
                    }
                    // The returned value is the break total in minutes across all processed shift
                    // records.
                    return vCurTotalBreakHrs;
                
            }
            catch (Exception e)
            {
                // Any exception above, including a helper failure rethrown with its ErrorLog, ends
                // here with a return of 0, so callers must check ErrorFlag to tell a failure from
                // a real 0.
                this.vErrorFlag = true;
                this.vErrorLog = "GetEmpBreackHoursByDate :" + e.Message;
                return 0;
            }
        }

        /// <summary>
        /// Formats minutes as hours and minutes, each padded to at least two digits. For example,
        /// 135 gives 135 / 60 = 2.25, whose whole part 2 becomes "02", and 135 % 60 = 15, so the
        /// result is "02:15". Zero or negative input gives "00:00", and hours of 100 or more keep
        /// all their digits.
        /// </summary>
        private string GetHHmmStringFromMin(double vMin)
        {
            try
            {
                if (vMin <= 0)
                {
                    return "00:00";
                }
                else
                {
                    string vInHourMin = "";
                    double vH = vMin / 60;
                    // The whole hours are taken as the text before the decimal point of the
                    // quotient.
                    string[] vHH = vH.ToString().Split('.');
                    int intVHH = Convert.ToInt32(vHH[0]);
                    int vMM = Convert.ToInt32((vMin % 60));
                    if (intVHH < 10)
                    {
                        vInHourMin = vInHourMin + "0";
                    }
                    vInHourMin = vInHourMin + intVHH.ToString() + ":";

                    if (vMM < 10)
                    {
                        vInHourMin = vInHourMin + "0";
                    }
                    vInHourMin = vInHourMin + vMM.ToString();
                    return vInHourMin;
                }
            }
            catch (Exception)
            {
                return "00:00";
            }
        }

        /// <summary>
        /// Returns whole minutes from vInTime to vOutTime. Convert.ToInt32 rounds half to even, so
        /// 90.5 minutes gives 90, and an end before the start gives a negative count.
        /// </summary>
        private int CalculateInOutTime(DateTime vInTime, DateTime vOutTime)
        {
            return Convert.ToInt32(vOutTime.Subtract(vInTime).TotalMinutes);
        }

    }
}
